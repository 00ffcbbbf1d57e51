/*
 * Pickup that sets NonPhysicsPlayerTester.moreJump when the player touches it during play, then
 * moves to its parent-relative origin. StopObject restores the position recorded by StartObject.
 */
using UnityEngine;

public class MoreJumper : Blockbase, IResetObject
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
            NonPhysicsPlayerTester.moreJump = true;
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
