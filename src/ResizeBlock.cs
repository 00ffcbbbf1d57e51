/*
 * Block that repeatedly stretches and shrinks the width of its sliced sprite while started.
 * SetAttribute reads "direction/count" and anchors the sprite: "left" grows leftward, "right"
 * grows rightward, and anything else grows from the centre. StartObject runs StartResize, and
 * StopObject stops it and restores 32 by 32.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ResizeBlock : Blockbase, IAttributeObject, IResetObject
{
    public string attribute;
    string[] mAttribute;

    string mMoveDir;
    float mResizeCount;

    tk2dSlicedSprite mSprite;
    float mMoveAmount = 64;

    bool isMove;
    bool isUp = true;

    bool firstLoad = true;

    void Awake()
    {
        mSprite = GetComponent<tk2dSlicedSprite>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }
    }

    IEnumerator StartResize()
    {
        float totalResize;

        // The peak width is fixed when the coroutine starts: 64 per count for centre, 32 per count
        // otherwise. Example: count 2 from width 32 gives 160 for centre and 96 otherwise.
        if(mMoveDir.Equals("center"))
        {
            totalResize = mMoveAmount * mResizeCount + mSprite.dimensions.x;
        }
        else
        {
            totalResize = 32 * mResizeCount + mSprite.dimensions.x;
        }

        while (isMove)
        {
            // On each tick the width moves by 80 times the frame delta. It turns back at the peak
            // and again at 32, then grows once more.
            yield return new WaitForSeconds(0.01f);

            if (isUp)
            {
                if (mSprite.dimensions.x < totalResize)
                {
                    mSprite.dimensions = new Vector2(mSprite.dimensions.x + 80f * Time.deltaTime, mSprite.dimensions.y);
                }
                else
                {
                    isUp = !isUp;
                }
            }
            else
            {
                if (mSprite.dimensions.x > 32)
                {
                    mSprite.dimensions = new Vector2(mSprite.dimensions.x - 80f * Time.deltaTime, mSprite.dimensions.y);
                }
                else
                {
                    isUp = !isUp;
                }
            }

            // Toggling CreateBoxCollider off and then on makes the collider follow the new
            // dimensions.
            mSprite.CreateBoxCollider = false;
            mSprite.CreateBoxCollider = true;
        }
    }

    public void SetAttribute(string pAttribute)
    {
        mAttribute = pAttribute.Split('/');

        mMoveDir = mAttribute[0];
        mResizeCount = float.Parse(mAttribute[1], CultureInfo.InvariantCulture);

        if (mMoveDir.Equals("left"))
        {
            mSprite.anchor = tk2dBaseSprite.Anchor.MiddleRight;
        }
        else if (mMoveDir.Equals("right"))
        {
            mSprite.anchor = tk2dBaseSprite.Anchor.MiddleLeft;
        }
        else
        {
            mSprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
        }
    }

    public void StartObject()
    {
        isMove = true;
        StartCoroutine("StartResize");
    }

    public void StopObject()
    {
        StopCoroutine("StartResize");
        isMove = false;
        isUp = true;
        mSprite.dimensions = new Vector2(32, 32);
    }
}
