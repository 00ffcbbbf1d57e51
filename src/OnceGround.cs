/*
 * Ground that, once the player touches it during play, sinks at 3 units per second for 3 seconds
 * and then stops. StopObject cancels the sinking and restores the position recorded by
 * StartObject.
 */
using UnityEngine;
using System.Collections;

public class OnceGround : Blockbase, IResetObject
{
    Vector3 oriPos;
    bool isCollision;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("Player"))
        {
            isCollision = true;
            // Each touch starts another DownTimer, and the first one to finish clears isCollision,
            // so repeated touches do not lengthen the sinking.
            StartCoroutine("DownTimer");
        }
    }

    void Update()
    {
        if (!isCollision)
        {
            return;
        }

        transform.Translate(Vector3.down * 3 * Time.deltaTime);
    }

    IEnumerator DownTimer()
    {
        yield return new WaitForSeconds(3);

        isCollision = false;
    }

    public void StartObject()
    {
        isCollision = false;
        oriPos = transform.position;
    }

    public void StopObject()
    {
        isCollision = false;
        transform.position = oriPos;
        StopCoroutine("DownTimer");
    }
}
