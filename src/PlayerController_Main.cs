/*
 * Runs a decorative player across the menu. It moves right at 100 units per second, hops to a
 * random height every 1.5 s with a sound, falls under gravity and wraps back to x = -1500 after
 * passing -910. It stops updating once LevelSelectorController.isStartGame is set.
 */
using UnityEngine;
using System.Runtime.InteropServices.WindowsRuntime;

public class PlayerController_Main : MonoBehaviour {

    public static SlopeDown mSlopeDown;

    [HideInInspector]
    public float oriSpeed;
    [HideInInspector]
    private float normalizedHorizontalSpeed;
    public float gravity = -100;
    public float runSpeed = 8;
    public float groundDamping = 1;
    public float inAirDamping = 5;

    private CharacterController2D _controller;
    public Vector3 _velocity;

    public float targetSpeed = 5f;

    private AudioSource mSound;

    private float time;

    private void Awake()
    {
        _controller = GetComponent<CharacterController2D>();
        mSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

        if (LevelSelectorController.isStartGame)
        {
            return;
        }

        // The loop covers 590 units, which takes about 5.9 s at 100 units per second.
        if (this.transform.position.x > -910)
        {
            this.transform.position = new Vector3(-1500, this.transform.position.y, this.transform.position.z);
        }

        _velocity = _controller.velocity;

        // The timer keeps counting from frame to frame, so hops come about every 1.5 s.
        if (time >= 1.5f)
        {
            mSound.Play();
            // The int Random.Range gives heights from 40 to 79; with gravity -100 the upward speed
            // is about 89 to 126.
            _velocity.y = Mathf.Sqrt(2 * Random.Range(40, 80) * -gravity);
            time = 0;
        }

        this.time += Time.deltaTime;

        // Horizontal motion goes through Translate, apart from the controller's velocity, which
        // handles only the hop and gravity.
        this.transform.Translate(Vector3.right * 100 * Time.deltaTime);

        // apply gravity before moving
        _velocity.y += gravity * Time.deltaTime;

        _controller.move(_velocity * Time.deltaTime);
    }

    // the passed delegate signature 
    public delegate void SlopeDown(bool trigger);
}
