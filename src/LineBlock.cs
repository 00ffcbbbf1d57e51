/*
 * Sized trigger block that, when triggered, swings around z to 90 degrees. SetAttribute reads
 * "width/height/target" to size the sprite, rebuild the trigger collider and store the target
 * pointer. GetColliderSize writes width, height and its own pointer in the same slash format.
 * StartTrigger runs the rotation coroutine, and StopObject stops it and resets the angle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 라인에 표시되는 블럭 
/// </summary>
public class LineBlock : MonoBehaviour, IAttributeObject, IResetObject, ITriggerObject
{
    public string pointer;
    string[] mAttribute;

    string mTargetPointer;

    float zValue;

    public string GetColliderSize()
    {
        Vector2 dimensions = GetComponent<tk2dSlicedSprite>().dimensions;

        return dimensions.x + "/" + dimensions.y + "/" + pointer;
    }

    /// <summary>
    /// Each frame applies the current angle and then adds 2 until 90 has been applied, so a swing
    /// takes 46 frames. zValue persists so that StopObject can zero it.
    /// </summary>
    IEnumerator TriggerAnimation()
    {
        while (true)
        {
            yield return null;

            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, zValue));

            if (zValue < 90)
            {
                zValue += 2;
            }
            else
            {
                break;
            }
        }
    }

    public void StartObject()
    {
        
    }

    public void StopObject()
    {
        // Stopping by name works here because StartTrigger starts the coroutine with the string
        // overload.
        StopCoroutine("TriggerAnimation");

        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        zValue = 0;
    }

    public void SetAttribute(string attribute)
    {
        mAttribute = attribute.Split('/');
        GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(int.Parse(mAttribute[0]), int.Parse(mAttribute[1]));

        if (GetComponent<BoxCollider2D>() != null)
        {
            Destroy(GetComponent<BoxCollider2D>());
        }
        gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

        TargetPointer = mAttribute[2];
    }

    public string TargetPointer
    {
        get { return mTargetPointer; }
        set { mTargetPointer = value; }
    }

    public void StartTrigger()
    {
        StartCoroutine("TriggerAnimation");
    }
}
