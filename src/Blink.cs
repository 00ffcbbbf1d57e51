/*
 * Makes a block fade out, stay hidden with its collider off, and then reappear, repeating while
 * started. SetAttribute turns an "alive/cycle" string into a per-step alpha decrement and a hidden
 * duration. StartObject and StopObject switch the LateUpdate loop on and off, and StopObject also
 * restores full alpha, the collider and the timers.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Blink : Blockbase, IAttributeObject, IResetObject
{
    public string attribute;
    string[] mAttribute;

    float mAliveTime; // 사라지지 않는 시간
    float mCycle;     // 사이클    
    float mWaitTime;  // 기다리는 시간

    BoxCollider2D mCollider;
    tk2dSprite mMainSprite;
    float mAlphaValue;

    float sumTime;
    float waitTime;
    bool isWating;
    bool isStart;

    void Awake()
    {
        mCollider = GetComponent<BoxCollider2D>();
        mMainSprite = GetComponent<tk2dSprite>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsPlay())
        {
            return;
        }
    }

    void LateUpdate()
    {
        if (!isStart)
        {
            return;
        }

        sumTime += Time.deltaTime;

        // Alpha drops by mAlphaValue every 0.05 s, so a full fade takes about mAliveTime seconds.
        // Once alpha is zero or below, the hidden phase begins.
        if (!isWating && sumTime >= 0.05f)
        {
            if (mMainSprite.color.a > 0)
            {
                mMainSprite.color = new Color(0, 0, 0, mMainSprite.color.a - mAlphaValue);
            }
            else
            {
                isWating = true;
            }

            sumTime = 0;
        }

        if (isWating)
        {
            waitTime += Time.deltaTime;
            mCollider.enabled = false;

            // After mWaitTime seconds hidden, the block comes back fully opaque with its collider
            // on, and the fade cycle starts over.
            if (waitTime >= mWaitTime)
            {
                sumTime = 0;
                waitTime = 0;
                isWating = false;
                mCollider.enabled = true;
                mMainSprite.color = new Color(0, 0, 0, 1);
            }
        }
    }

    public void SetAttribute(string pAttribute)
    {
        attribute = pAttribute;
        mAttribute = pAttribute.Split('/');
        mAliveTime = float.Parse(mAttribute[0], CultureInfo.InvariantCulture);
        mCycle = float.Parse(mAttribute[1], CultureInfo.InvariantCulture);
        // Example: "2/5" gives alive 2 and cycle 5. Alpha then falls by 0.025 per 0.05 s step,
        // which is 40 steps or 2 s, and the block stays hidden for 5 - 2 = 3 s.
        mAlphaValue = (float)Math.Round(0.05f / mAliveTime, 4);
        mWaitTime = (float)Math.Round(mCycle - mAliveTime, 4);
    }

    public void StartObject()
    {
        isStart = true;
    }

    public void StopObject()
    {
        isStart = false;
        mMainSprite.color = new Color(0, 0, 0, 1);
        mCollider.enabled = true;
        isWating = false;
        sumTime = 0;
        waitTime = 0;
    }
}
