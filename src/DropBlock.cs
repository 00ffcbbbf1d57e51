using UnityEngine;

public class DropBlock : Blockbase, IResetObject
{
    Vector3 oriPos;
    Vector3 targetPos;
    bool isCollision;
    bool isFirst = true;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        // isCollision blocks further drops until StopObject clears it.
        if (col.transform.tag.Equals("Player") && !isCollision)
        {
            isCollision = true;
            Invoke("RayCheck", 0.15f);
        }
    }

    void RayCheck()
    {
        // Casts down for up to 100 units, starting 1 unit below the block. It then tweens in 0.3 s
        // to the y of the object hit; with nothing below, it stays.
        RaycastHit2D hit2D = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - 1f), -Vector2.up, 100);
        if (hit2D.transform == null)
        {
            return;
        }
        targetPos = new Vector3(transform.position.x, hit2D.transform.position.y, transform.position.z);

        LeanTween.move(this.gameObject, targetPos, 0.3f);
    }

    public void StartObject()
    {
        if (isFirst)
        {
            oriPos = transform.position;
            isFirst = false;
        } 
    }

    public void StopObject()
    {
        // Cancel the pending drop and the tween first, so neither can move the block after the
        // position is restored.
        CancelInvoke("RayCheck");
        LeanTween.cancel(this.gameObject);

        isFirst = true;
        isCollision = false;
        transform.position = oriPos;
    }
}
