/*
 * Picks a random decoration sprite from six names each time the object is enabled. The int form of
 * Random.Range excludes Length.
 */
using UnityEngine;

public class Deco : MonoBehaviour 
{
    tk2dSprite mSprite;
    string[] mDecoList = { "deco_1", "deco_2", "deco_3", "deco_4", "deco_5", "deco_6" };

    void Awake()
    {
        mSprite = GetComponent<tk2dSprite>(); 
    }

	void OnEnable () 
	{
        mSprite.SetSprite(mDecoList[Random.Range(0, mDecoList.Length)]);
	}
}
