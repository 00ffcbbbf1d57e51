/*
 * Block that jumps to the world origin when the player leaves its trigger during play. StopObject
 * returns it to the position recorded at the first StartObject since the last stop.
 */
using UnityEngine;

public class BrokenBlock : Blockbase, IResetObject
{
    Vector3 oriPos;
    bool firstLoad = true;

    void OnTriggerExit2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("Player"))
        {
            transform.position = new Vector3(0, 0, 0);
        }
    }

    public void StartObject()
    {
        // firstLoad limits recording to once per stop, so a repeated start does not capture a
        // moved position.
        if (firstLoad)
        {
            oriPos = transform.position;
            firstLoad = false;
        } 
    }

    public void StopObject()
    {
        firstLoad = true;
        transform.position = oriPos;
    }
}
