/*
 * Ground piece sized from a "width/height" attribute string. GetColliderSize returns the current
 * size in the same slash format. StartObject and StopObject do nothing.
 */
using UnityEngine;

public class BottomGround : MonoBehaviour, IAttributeObject, IResetObject
{
    [HideInInspector]
    public string attribute;
    string[] mAttribute;

    public string GetColliderSize()
    {
        Vector2 dimensions = GetComponent<tk2dSlicedSprite>().dimensions;

        return dimensions.x + "/" + dimensions.y;
    }

    public void StartObject()
    {
       
    }

    public void StopObject()
    {
     
    }

    public void SetAttribute(string attribute)
    {
        mAttribute = attribute.Split('/');
        // Both parts must parse as integers. The trigger collider is then replaced by destroying
        // any existing BoxCollider2D and adding a new one.
        GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(int.Parse(mAttribute[0]), int.Parse(mAttribute[1]));

        if(GetComponent<BoxCollider2D>() != null)
        {
            Destroy(GetComponent<BoxCollider2D>());
        }

        gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
    }
}
