/*
 * Pickup that moves to its parent-relative origin when the player touches it during play.
 * StopObject puts it back where StartObject last recorded it.
 */
using UnityEngine;

public class Gravity : Blockbase, IResetObject
{
    Vector3 oriPos;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("Player"))
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void StartObject()
    {
        oriPos = transform.position;
    }

    public void StopObject()
    {
        transform.position = oriPos;
    }
}
