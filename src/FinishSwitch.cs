/*
 * Goal marker that pulses in size and spins continuously. When the player touches it during play,
 * it stops play, hides the player sprite, plays its sound if effects are on and calls
 * UpdateStarter. When an object named OBJ_STARTER touches it, camera following stops one second
 * later.
 */
using UnityEngine;

public class FinishSwitch : Blockbase
{
    AudioSource mSound;
    float time;
    float sizeValue = 0.03f;

    void Awake()
    {
        mSound = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }

        if (col.transform.tag.Equals("Player"))
        {
            GameManager.Instance.IsPlay = false;
            GameManager.Instance.Player.GetComponent<tk2dSprite>().color = Color.clear;

            if (SoundManager.isEffect)
            {
                mSound.Play();
            }

            LevelController.instance.UpdateStarter();
        }
		else if(col.transform.name.Equals("OBJ_STARTER"))
		{
			Invoke("StopCamera",1f);
		}
    }

	void StopCamera()
	{
		Camera.main.GetComponent<CameraFollow>().enabled = false;
	}

    void Update()
    {
        time += Time.deltaTime;

        // Every 0.06 s the scale changes by 0.03. The step reverses once x reaches 0.8 or 1.8, so
        // the marker pulses between about those sizes.
        if(time >= 0.06f)
        {
            if (transform.localScale.x <= 0.8f || transform.localScale.x >= 1.8f)
            {
                sizeValue = -sizeValue;
            }

            transform.localScale = new Vector3(transform.localScale.x + sizeValue, transform.localScale.y + sizeValue, 1);
            time = 0;
        } 

        transform.Rotate(Vector3.forward * 400 * Time.deltaTime);
    }
}
