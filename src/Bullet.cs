/*
 * Projectile that spins and drifts left at 5 units per second. It deactivates itself after 3
 * seconds and resets the level if it touches the player during play.
 */
using UnityEngine;

public class Bullet : Blockbase, IResetObject
{
    float sumTime;
    float mMaxTime = 3;

    void Update()
    {
        sumTime += Time.deltaTime;

        if (sumTime > mMaxTime)
        {
            gameObject.SetActive(false);
        }

        transform.Rotate(Vector3.forward * 200 * Time.deltaTime);
        transform.position = new Vector3(transform.position.x - 5 * Time.deltaTime, transform.position.y, transform.position.z);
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
    }

    /// <summary>
    /// Disabling the bullet, by timeout or through StopObject, clears the timer and puts it back at
    /// its parent-relative origin, so it starts fresh when reactivated.
    /// </summary>
    void OnDisable()
    {
        mMaxTime = 3;
        sumTime = 0;
        transform.localPosition = new Vector3(0, 0, 0);
    }


    public void StartObject()
    {
       
    }

    public void StopObject()
    {
        mMaxTime = 3;
        sumTime = 0;
        transform.localPosition = new Vector3(0, 0, 0);
        gameObject.SetActive(false);
    }
}
