using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks everything spawned for the current stage so it can be started, stopped and returned to
/// the pool together.
/// </summary>
[RequireComponent(typeof(ObjectPool))]
public class PoolController : MonoBehaviour
{
    // for attribute changed..
    public static PoolController instance;

    ObjectPool mPool;
    Transform[] currentEffectobj;

    List<Transform> currentUseItem = new List<Transform>();     
    /// 특별 관리 리스트..
    /// reset과 thread objecr !!
    List<Transform> currentTriggerBlock = new List<Transform>();
    List<IResetObject> currentResetList = new List<IResetObject>();

    Vector3 oriPos = new Vector3(0, 0, 0);

    void Awake()
    {
        instance = this;

        mPool = GetComponent<ObjectPool>();
    }

    /// <summary>
    /// 풀에 있는 오브젝트 사용하기 정보를 읽어들이고 키값을 이용하여 풀에서 접근 이후 
    /// 이펙트와 속성을 가진 오브젝트라면 해당 항목에 대해 초기화 해준다.
    /// </summary>
    /// <param name="transInfor"></param>
    public void UsePoolObject(TransInfor transInfor)
    {
        // A full pool returns null here; the object is then left out of the stage.
        Transform temp = mPool.Spawn(transInfor.GetName, transInfor.GetPosition);
        if (temp == null)
            return;

        if (transInfor.GetTag != string.Empty)
            temp.tag = transInfor.GetTag;

        // Objects with an attribute must carry an IAttributeObject component.
        if (!(transInfor.GetAttribute.Equals(string.Empty)))
        {
            IAttributeObject attributeObject = temp.GetComponent(typeof(IAttributeObject)) as IAttributeObject;
            attributeObject.SetAttribute(transInfor.GetAttribute);
        }

        // All other tags need an IResetObject component; without one, null is added and
        // StartObject will throw.
        if (!temp.tag.Equals("NONRESET") && !temp.tag.Equals("WALLMOVE"))
        {
            IResetObject tempReset = temp.GetComponent(typeof(IResetObject)) as IResetObject;
            currentResetList.Add(tempReset);
        }

        if (temp.name.Equals("lineBlock"))
        {
            currentTriggerBlock.Add(temp);
        }

        currentUseItem.Add(temp);
    }

    /// <summary>
    /// 이펙트 풀에 접근하여 이펙트를 사용합니다.
    /// </summary>
    public void UseEffectObject(string key, Vector3 targetPos)
    {
        // Always uses slot 0, so only one copy of each effect shows at a time.
        currentEffectobj = GetObjectsFromPool(key);

        currentEffectobj[0].position = targetPos;
        currentEffectobj[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Works on the array from the last UseEffectObject and ignores key; it hides the first active
    /// copy.
    /// </summary>
    public void StopEffectObject(string key)
    {
        for (int i = 0; i < currentEffectobj.Length; i++)
        {
            if (currentEffectobj[i].gameObject.activeSelf)
            {
                currentEffectobj[i].gameObject.SetActive(false);
                break;
            }
        }
    }


    /// <summary>
    /// 키값을 이용하여 풀에 있는 Transform[]을 끌어옵니다.
    /// </summary>
    /// <param name="key"></param>
    public Transform[] GetObjectsFromPool(string key)
    {
        return mPool.GetObjects(key);
    }

    /// <summary>
    /// 스테이지에 존재하는 리셋가능 오브젝트 모두 스타트!!
    /// </summary>
    public void StartObject()
    {
        for (int i = 0; i < currentResetList.Count; i++)
        {
            currentResetList[i].StartObject();
        }
    }

    /// <summary>
    /// 스테이지에 존재하는 리셋가능 오브젝트 모두 REST!!!
    /// </summary>
    public void ResetObject()
    {
        for (int i = 0; i < currentResetList.Count; i++)
        {
            currentResetList[i].StopObject();
        }
    }
    /// <summary>
    /// 풀에서 사용했던 모든 오브젝트 초기화하기
    /// </summary>
    public void DeSpawn()
    {
        //스타트에 있는 모든 오브젝트 정지 !!
        ResetObject();

        // Puts each object back at the pool origin so the next Spawn starts from a known place.
        for (int i = 0; i < currentUseItem.Count; i++)
        {
            currentUseItem[i].gameObject.SetActive(false);
            currentUseItem[i].transform.localPosition = oriPos;
        }

        currentUseItem.Clear();
        currentTriggerBlock.Clear();
        currentResetList.Clear();
    }

    ///<summary>
    /// 라인블럭을 위한 트리거
    ///</summary>
    public void StartTriggerBlock(string pName, string pTargetPos)
    {
        for (int i = 0; i < currentTriggerBlock.Count; i++)
        {
            if (currentTriggerBlock[i].name.Equals(pName))
            {
                ITriggerObject triObject = currentTriggerBlock[i].GetComponent(typeof(ITriggerObject)) as ITriggerObject;

                if (pTargetPos.Equals(triObject.TargetPointer))
                {
                    triObject.StartTrigger();
                }
            }
        }
    }
}
