using UnityEngine;

/// <summary>
/// The player's contacts: a wall tagged WALLMOVE turns the player round for a wall jump, and a
/// Gravity pickup flips the player's gravity.
/// </summary>
public class CollisionLogic : MonoBehaviour
{
    private NonPhysicsPlayerTester mPlayer;

    void Awake()
    {
        mPlayer = GetComponent<NonPhysicsPlayerTester>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.tag.Equals("WALLMOVE"))
        {
            mPlayer.isWallMove = true;
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        else if (col.GetComponent<Gravity>() != null && Singleton<GameManager>.Instance.IsPlay)
        {
            mPlayer.gravity = -mPlayer.gravity;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.transform.tag.Equals("WALLMOVE"))
        {
            mPlayer.isWallMove = false;
        }
    }

    /// <summary>
    /// Clears the contact state, the slope included.
    /// </summary>
    public void Reset()
    {
        mPlayer.isWallMove = false;
        mPlayer.isSpeedUp = false;
        mPlayer.isSpeedUpReverse = false;
        mPlayer.isJumper = false;
        NonPhysicsPlayerTester.mSlopeDown(false);
    }
}
