/*
 * Read-only record of one map object as parsed by MapLoader: its pool key name, world position,
 * tag and attribute string. All four are fixed at construction and exposed through getters for
 * PoolController.
 */
using UnityEngine;

public class TransInfor
{

    string mName;
    Vector3 mPos;
    string mSpecialAttribute;
    string mTag;

    public TransInfor(string pName, Vector3 pPos, string pTag, string pSpecialAttribute)
    {
        mName = pName;
        mPos = pPos;
        mTag = pTag;
        mSpecialAttribute = pSpecialAttribute;
    }

    public string GetName
    {
        get
        {
            return mName;
        }
    }

    public string GetTag
    {
        get
        {
            return mTag;
        }
    }

    public Vector3 GetPosition
    {
        get
        {
            return mPos;
        }
    }

    public string GetAttribute
    {
        get
        {
            return mSpecialAttribute;
        }
    }
}
