/*
 * Hazard that starts sliding left at 3 units per second once an object named OBJ_STARTER touches
 * it. It stops when it is mMoveCount units left of where StartObject recorded it. Touching the
 * player during play resets the level, and StopObject halts it and restores that position.
 */
using UnityEngine;

public class MovingObject : Blockbase, IAttributeObject, IResetObject
{
    public string attribute;
    string[] mAttribute;

    string mMoveDir;
    float mMoveCount;

    bool isReverse;

    Vector3 mOripos;
    bool isMove;

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        if (transform.position.x > mOripos.x - mMoveCount)
        {
            transform.position = new Vector3(transform.position.x - 3f * Time.deltaTime, transform.position.y, transform.position.z);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("Player"))
        {
            LevelController.instance.ResetLevel();
        }
        else if (col.transform.name.Equals("OBJ_STARTER"))
        {
            isMove = true;
        }
    }

    public void SetAttribute(string pAttribute)
    {
        mAttribute = pAttribute.Split('/');

        mMoveDir = mAttribute[0];
        mMoveCount = int.Parse(mAttribute[1]);

        // The second part must parse as an integer. Any attribute with other than two parts, such
        // as "left/5/r", also turns the object 180 degrees about z.
        if (mAttribute.Length != 2)
        {
            isReverse = true;
            transform.rotation = Quaternion.Euler(0, 0, 180);
        }
    }

    public void StartObject()
    {
        mOripos = transform.position;
    }

    public void StopObject()
    {
        isMove = false;
        transform.position = mOripos;
    }
}
