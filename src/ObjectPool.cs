/*
 * Pre-instantiates a fixed number of inactive clones for each prefab at Awake, stored under the
 * prefab's name. Spawn hands them out by activating the first inactive one, and a clone returns to
 * the pool just by being deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{

    [Header("BLOCK")]
    public Transform[] poolItems;

    [Header("POOL COUNT")]
    public int[] poolLength;


    Dictionary<string, Transform[]> pool;

    void Awake()
    {
        InitPoolObjects();
    }

    private void InitPoolObjects()
    {
        if (poolItems.Length > 0)
        {

            pool = new Dictionary<string, Transform[]>();

            for (int i = 0; i < poolItems.Length; i++)
            {
                Transform[] tempTransArray = new Transform[poolLength[i]];

                for (int j = 0; j < poolLength[i]; j++)
                {
                    Transform tempTrans = Instantiate(poolItems[i], Vector3.zero, Quaternion.identity);
                    tempTrans.parent = transform;
                    tempTrans.transform.localPosition = new Vector3(0, 0, 0);

                    // Resetting the name drops the "(Clone)" suffix, so each clone's name matches
                    // its pool key.
                    tempTrans.name = poolItems[i].name;
                    tempTrans.gameObject.SetActive(false);

                    tempTransArray[j] = tempTrans;
                }

                // Two prefabs with the same name make Dictionary.Add throw.
                pool.Add(poolItems[i].name, tempTransArray);
            }
        }
    }

    public Transform Spawn(string obj, Vector3 pos)
    {
        for (int i = 0; i < pool[obj].Length; i++)
        {
            if (pool[obj][i].gameObject.activeSelf == false)
            {
                Transform restObj = pool[obj][i];
                restObj.transform.position = pos;
                restObj.gameObject.SetActive(true);
                return restObj;
            }
        }

        // Returns null when every clone for that key is active.
        return null;
    }

    public Transform[] GetObjects(string key)
    {
        return pool[key];
    }
}
