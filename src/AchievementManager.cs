/*
 * Keeps running achievement totals for jumps, deaths, clears and play time as decimal strings,
 * adds each reported increment to the matching total, reports the result to the GpgsManager and
 * then saves. InitAttributeManager has to run before CheckForUpdate, because it fetches the
 * GpgsManager, starts its login and replaces the zeroed totals with any saved ones. LevelClear and
 * StarCount values are passed through as they are and are not stored.
 */
using UnityEngine;
using EasyMobile;

[RequireComponent(typeof(GpgsManager))]
public class AchievementManager : Singleton<AchievementManager>
{
    [HideInInspector]
    public GpgsManager gpgsManager;

    /// <summary>
    /// All four totals start as "0" so that int.Parse in ChangeNewFromOld succeeds before any saved
    /// data is loaded.
    /// </summary>
    AchievementAttribute mAttribute = new AchievementAttribute("0", "0", "0", "0");

    public void InitAttributeManager()
    {
        // The component is fetched and login started only once; later calls just reload saved
        // totals.
        if (gpgsManager == null) {
            gpgsManager = GetComponent<GpgsManager>();
            gpgsManager.InitGpgsLogin();
        }

        // With no saved key the zeroed totals are kept.
        if (ES2.Exists("AchievementAttribute"))
        {
            AchievementAttribute savedAttribute = SaveManager.LoadAchievement();
            this.mAttribute = new AchievementAttribute(savedAttribute.JumpCount,
                                                        savedAttribute.DeadCount,
                                                        savedAttribute.TotalClearCount,
                                                        savedAttribute.PlayTime);
        }
    }

    /// <summary>
    /// For the four counter types, value is an increment added to the stored total; for example
    /// JumpCount "5" with value "3" becomes "8", and "8" is what gets reported. For LevelClear and
    /// StarCount, value itself is reported.
    /// </summary>
    public void CheckForUpdate(AchievementType type, string value)
    {
        string updateAmount = null;
        if (type.Equals(AchievementType.ClearCount)) {
            this.UpdateTotalClearCount(value);
            updateAmount = mAttribute.TotalClearCount;
        }
        else if (type.Equals(AchievementType.Dead)) {
            this.UpdateDeadCount(value);
            updateAmount = mAttribute.DeadCount;
        }
        else if (type.Equals(AchievementType.Jump)) {
            this.UpdateJumpCount(value);
            updateAmount = mAttribute.JumpCount;
        }
        else if (type.Equals(AchievementType.PlayTime)) {
            UpdatePlayTime(value);
            updateAmount = mAttribute.PlayTime;
        }
        else if (type.Equals(AchievementType.LevelClear)) {
            updateAmount = value;
        }
        else if (type.Equals(AchievementType.StarCount)) {
            updateAmount = value;
        }
        

        if (updateAmount.Equals(null)) {
            return;
        }

        // The new total is reported first and then saved.
        gpgsManager.ProgessiveAchievement(type, updateAmount);

        SaveManager.SaveAchievement();
    }

    private void UpdateJumpCount(string value)
    {
        this.mAttribute.JumpCount = (ChangeNewFromOld(mAttribute.JumpCount, value)).ToString();
    }

    private void UpdateDeadCount(string value)
    {
        this.mAttribute.DeadCount = (ChangeNewFromOld(mAttribute.DeadCount, value)).ToString();
    }

    private void UpdateTotalClearCount(string value) {
        this.mAttribute.TotalClearCount = (ChangeNewFromOld(mAttribute.TotalClearCount, value)).ToString();
    }

    private void UpdatePlayTime(string value) {
        Debug.Log(" old time : " + mAttribute.PlayTime + " ////// new Amount : " + value);
        this.mAttribute.PlayTime = (ChangeNewFromOld(mAttribute.PlayTime, value)).ToString();
        Debug.Log(" new time : " + mAttribute.PlayTime);
    }

    /// <summary>
    /// Both strings must hold integers, or int.Parse throws a FormatException.
    /// </summary>
    private int ChangeNewFromOld(string oldValue, string newValue)
    {
        int old = int.Parse(oldValue);
        int add = int.Parse(newValue);
        old = old + add;

        return old;
    }

    /// <summary>
    /// Protected, so code elsewhere cannot call new on it; callers reach the instance through
    /// Singleton&lt;AchievementManager&gt;.Instance.
    /// </summary>
    protected AchievementManager() {

    }

    /// <summary>
    /// The struct is returned by value, so changing the returned copy leaves the stored totals
    /// unchanged; assign through the setter instead.
    /// </summary>
    public AchievementAttribute GetAttribute
    {
        get {
            return this.mAttribute;
        }
        set {
            this.mAttribute = value;
        }
    }
}

/// <summary>
/// Each total is a string holding a whole number, because ChangeNewFromOld parses it before adding.
/// </summary>
[System.Serializable]
public struct AchievementAttribute {
    string mJumpCount;
    public string JumpCount {
        get { return this.mJumpCount; }
        set { this.mJumpCount = value; }
    }
    string mDeadCount;
    public string DeadCount {
        get { return this.mDeadCount; }
        set { this.mDeadCount = value; }
    }
    string mTotalClearCount;
    public string TotalClearCount {
        get { return this.mTotalClearCount; }
        set { this.mTotalClearCount = value; }
    }

    string mPlayTime;
    public string PlayTime {
        get { return this.mPlayTime; }
        set { this.mPlayTime = value; }
    }

    public AchievementAttribute(string pJumpcount, string pDeadcount, string pTotalClearCount, string pPlaytime) {
        this.mJumpCount = pJumpcount;
        this.mDeadCount = pDeadcount;
        this.mTotalClearCount = pTotalClearCount;
        this.mPlayTime = pPlaytime;
    }
}
