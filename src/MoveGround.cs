/*
 * Platform that bobs up and down around its first recorded position. SetAttribute reads
 * "direction/distance". StartObject resets the direction and snaps the platform to the stored
 * origin. The trigger enables movement, and StopObject only halts it.
 */
using UnityEngine;

public class MoveGround : Blockbase, IAttributeObject, IResetObject
{
    public string attribute;
    string[] mAttribute;

    string mMoveDir;
    float mMoveCount;

    Vector3 mOripos;
    bool isMove;
    bool firstLoad = true;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("OBJ_STARTER"))
        {
            isMove = true;
        }
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        // The platform moves 0.03 units per frame and flips direction at the distance limit.
        // Example: "up/2" from origin y 0 climbs to about 2, descends to about -2, then climbs
        // again.
        if (mMoveDir.Equals("up"))
        {
            if (transform.position.y < mOripos.y + mMoveCount)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.03f, transform.position.z);
            }
            else
            {
                mMoveDir = "down";
            }
        }
        else
        {
            if (transform.position.y > mOripos.y - mMoveCount)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 0.03f, transform.position.z);
            }
            else
            {
                mMoveDir = "up";
            }
        }
    }

    public void SetAttribute(string pAttribute)
    {
        mAttribute = pAttribute.Split('/');
        mMoveDir = mAttribute[0];
        mMoveCount = int.Parse(mAttribute[1]);
    }

    public void StartObject()
    {
        mMoveDir = mAttribute[0];

        // The origin is captured only at the first start, so later starts return to it rather than
        // to where the platform stopped.
        if (firstLoad)
        {
            mOripos = transform.position;
            firstLoad = false;
        }

        transform.position = mOripos;
    }

    public void StopObject()
    {
        isMove = false;
    }
}
