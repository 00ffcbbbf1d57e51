/*
 * Moves the player every frame through CharacterController2D. Each frame it reads the controller's
 * velocity, applies ground jumps, held long-jump boosts, double or wall jumps, speed pads and
 * jumper pads, caps the speed, adds gravity and moves. Each press adds one character to the static
 * JumpCount, which LevelController drains. Movement is frozen while GameManager.isStop is set, and
 * held still until StartObject runs; StopObject and OnDisable restore the start position and the
 * jump state.
 */
using UnityEngine;
using System.Runtime.InteropServices.WindowsRuntime;
using EasyMobile;

public class NonPhysicsPlayerTester : MonoBehaviour, IResetObject {

	private const int MAX_JUMP_COUNT = 1;
	/// <summary>
	/// Its length minus one is the number of jump presses since LevelController last drained it.
	/// </summary>
	public static System.Text.StringBuilder JumpCount = new System.Text.StringBuilder("0");
	/// <summary>
	/// While true, the next fresh press gives a 16-unit upward jump and then clears it.
	/// </summary>
	public static bool moreJump = false;
	/// <summary>
	/// Points at the SlopeDownTrigger of the player that most recently ran Awake.
	/// </summary>
	public static SlopeDown mSlopeDown;

	[HideInInspector]
	public float oriSpeed;
	[HideInInspector]
	private float normalizedHorizontalSpeed;
	public float gravity = -50;
    public float runSpeed = 8;
    public float groundDamping = 1;
    public float inAirDamping = 5;
    public float jumpHeight = 2.2f;

    private CharacterController2D _controller;
    private Animator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    public Vector3 _velocity;
    private bool canJump = true;
    /// <summary>
    /// Extra upward speed added each frame while rising; it drops by 0.08 per frame. From 0.6 it
    /// adds 2.56 in total over eight frames and then starts taking speed away.
    /// </summary>
    private float yAccAmount = 0.6f;
    [HideInInspector]
    public bool isJumper;
    [HideInInspector]
    public int currentJumpCount;

    private bool isFirstJump = true;

    [HideInInspector]
    public string isCurrentMove = "right";
    [HideInInspector]
    public string isPreMove = string.Empty;
    [HideInInspector]
    public bool isSpeedUpReverse;
    [HideInInspector]
    public bool isSpeedUp;
    [HideInInspector]
    public bool isWallMove;

    public float targetSpeed = 5f;
    private tk2dSpriteAnimator spriteAnimator;

    private float pressedTime;

    private float morejumpTime;

    private AudioSource mSound;
    private bool isPlaySound;

    private bool longJumpTrigger;
    private float longJumpCount;
	private bool isEndJumping;
	private bool isSlopeDown;
	private float slopeVelocityX = 11f;

	private Vector3 oriPos;

	private bool isStart;

	private bool isFirst = true;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();
		spriteAnimator = GetComponent<tk2dSpriteAnimator>();
		mSound = GetComponent<AudioSource> ();
		// Exposes this player's slope handler through the static delegate.
		mSlopeDown = SlopeDownTrigger;

		Singleton<GameManager>.Instance.Player = this.transform;
	}

    // Use this for initialization
    void Start()
    {
    	Camera.main.GetComponent<CameraFollow> ().target = this.transform;
		CameraFollow.mOffset ();
		oriSpeed = runSpeed;
	}

    // Update is called once per frame
    void Update()
    {

		// Each frame starts from the controller's actual velocity, so changes made here carry over
		// only through move.
		_velocity = _controller.velocity;


		// A frozen frame skips gravity and move entirely.
		if (GameManager.isStop) {
			return;
		}
        // Landing resets all per-jump state, so a new press can jump again.
        if (_controller.isGrounded)
        {
            yAccAmount = 0.6f;
            longJumpCount = 0;
            moreJump = false;
            pressedTime = 0;
            isEndJumping = false;
            isPlaySound = false;
            isFirstJump = true;
        }

		// Works only while the button is held; once it is released, isEndJumping blocks further
		// boosts until the player lands.
		if (Input.GetMouseButton(0) && !isEndJumping)
        {
            // Once per press: the jump is counted, and the sound plays when effects sound is on.
            if (!isPlaySound)
            {
                isPlaySound = true;
                if (SoundManager.isEffect)
                {
                    mSound.Play();
                }

                IncreJumpCount();
            }

            // A ground jump is possible in the first 0.09 s of holding. With the defaults, y speed
            // is sqrt(2 × 2.2 × 50) ≈ 14.8.
            if (pressedTime <= 0.09f && _controller.isGrounded)
            {
                if (isFirstJump)
                {
                    isFirstJump = false;                   
                }

                if (transform.localScale.x > 0)
                {
                    _velocity.x = 9f;
                }
                else
                {
                    _velocity.x = -9f;
                }
                _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
            }

            // Holding between 0.1 and 0.18 s after a ground jump renews the lift for at most five
            // frames, with slightly more horizontal speed.
            if (pressedTime >= 0.1f && pressedTime <= 0.18f && !_controller.isGrounded && !isWallMove && !isFirstJump && longJumpCount < 5)
            {
                longJumpCount += 1;

                if (transform.localScale.x > 0)
                {
                    _velocity.x = 10f;
                }
                else
                {
                    _velocity.x = -10f;
                }
				_velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
            }

            pressedTime += Time.deltaTime;
            
        }

        if (Input.GetMouseButtonUp(0))
        {
            isEndJumping = true;
        }

        // Ground friction takes 0.35 per frame toward zero without passing it; a speed of 9 stops
        // after 26 frames.
        if (_velocity.x > 0f && _controller.isGrounded)
        {
            _velocity.x -= 0.35f;
            if (_velocity.x < 0)
            {
                _velocity.x = 0;
            }
        }

        if (_velocity.x < 0 && _controller.isGrounded)
        {
            _velocity.x += 0.35f;
            if (_velocity.x > 0)
            {
                _velocity.x = 0;
            }
        }
        if (_velocity.y > 0.0f && !_controller.isGrounded)
        {
            _velocity.y += yAccAmount;
            yAccAmount -= 0.08f;
        }
        // Needs a fresh press. A double jump gives 16 upward and a wall jump 14, with ±9
        // horizontal speed by facing; the Vector2 also sets z to 0.
        if ((moreJump && Input.GetMouseButtonDown(0)) || (isWallMove && Input.GetMouseButtonDown(0)))
		{
			yAccAmount = 0.6f;
			float addForce = 14.0f;
			if(moreJump) {
				addForce = 16.0f;
			}
			if(transform.localScale.x > 0) {
				_velocity = new Vector2(9.0f, addForce);
			} else {
				_velocity = new Vector2(-9.0f, addForce);
			}
			if(isWallMove) {
				isWallMove = false;
                mSound.Play();
            }
			if(moreJump) {
                mSound.Play();
                moreJump = false;
			}
		}

        if (isSpeedUpReverse)
        {
            _velocity.x = -14;
        }

        if (isSpeedUp)
        {
            _velocity.x = 14;
        }

        // The jumper's 35 horizontal speed is cut by the cap below in the same frame.
        if (isJumper && _controller.isGrounded)
        {
            _velocity = new Vector2(35, 26);
            isJumper = false;
        }

		// Before StartObject the velocity is zeroed every frame, so only one frame's gravity step
		// applies and no speed builds up.
		if (!isStart) {
			_velocity.x = 0;
			_velocity.y = 0;
		}

		// On a downward slope, any speed above 10 is replaced by slopeVelocityX; elsewhere speed
		// is capped at 15.
		if (!isSlopeDown) {
			if (_velocity.x > 15) {
				_velocity.x = 15;
			}
		} else {
			if (_velocity.x > 10f) {
				_velocity.x = slopeVelocityX;
			}
		}

		// Limits grounded downward speed to 13 before gravity is added.
		if (_velocity.y <= -13 && _controller.isGrounded) {
			_velocity.y = -13f;
		}
		_velocity.y += gravity * Time.deltaTime;
		_controller.move(_velocity * Time.deltaTime);

    }

	/// <summary>
	/// Each true call raises the slope speed by 0.25; a false call resets it to 11.
	/// </summary>
	private void SlopeDownTrigger(bool pTrigger) {
		isSlopeDown = pTrigger;
		if (isSlopeDown) {
			slopeVelocityX += 0.25f;
		} else {
			slopeVelocityX = 11f;
		}
	}

	/// <summary>
	/// The first call records the start position that InitAttribute returns to; the player is then
	/// turned to face right.
	/// </summary>
	public void StartObject()
	{
		if (isFirst) {
			oriPos = this.transform.position;
			isFirst = false;
		}

		isStart = true;
		isCurrentMove = string.Empty;
		isPreMove = string.Empty;
		pressedTime = 0f;
		GetComponent<CollisionLogic> ().Reset ();
		if(this.transform.localScale.x < 0) {
			this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
		}
	}

	public void StopObject()
	{
		InitAttribute ();
	}

	private void OnDisable()
	{
		InitAttribute ();
		// Lets the next StartObject record a new start position.
		isFirst = true;
	}

	/// <summary>
	/// Before any StartObject, oriPos is the zero vector, so the player is moved to the origin.
	/// </summary>
	private void InitAttribute() {
		isPlaySound = false;
		isStart = false;
		_velocity = new Vector2(0f, 0f);
		this.transform.position = oriPos;
		if (gravity > 0f) {
			gravity = -gravity;
		}
		if (this.transform.localScale.x < 0) {
			this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
		}
		currentJumpCount = 0;
		yAccAmount = 0.6f;
		canJump = true;
		pressedTime = 0f;
		moreJump = false;
		isWallMove = false;
		isJumper = false;
		isFirstJump = true;
	}

	/// <summary>
	/// One character per press, counted through the length of JumpCount.
	/// </summary>
	private void IncreJumpCount() {
		JumpCount.Append ("0");
	}

	// the passed delegate signature 
	public delegate void SlopeDown(bool trigger);

}
