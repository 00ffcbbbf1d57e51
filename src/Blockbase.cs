/*
 * Base for blocks. IsPlay reports whether GameManager says the game is in play.
 */
using UnityEngine;

public class Blockbase : MonoBehaviour
{
    public bool IsPlay()
    {
        if (GameManager.Instance.IsPlay)
        {
            return true;
        }

        return false;
    }
}
