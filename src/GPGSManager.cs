/*
 * Connects the game to Google Play Games through Unity's Social API. InitGpgsLogin activates the
 * platform and starts a sign-in. ProgessiveAchievement turns a stat value into the achievement
 * tiers it has reached, and ShowAchievement opens the achievements screen. Each reached tier goes
 * through postAchievement, which reports it as fully complete and, on success, flags its ID in
 * PlayerPrefs so later calls skip it. Each tier is also passed with the local user's id to
 * MissionHelper.sendAchivement, even when postAchievement skips it. The IDs holder is built lazily
 * on the first achievement call.
 */
using UnityEngine;

public class GpgsManager : MonoBehaviour
{
    /// <summary>
    /// Achievement ID tables. In each array, index 0 is the lowest tier and later indexes match the
    /// higher thresholds checked in ProgessiveAchievement, so reordering an array changes which
    /// achievement each threshold unlocks.
    /// </summary>
    public class IDs
    {
        public const string LB = ""; // LeaderBoard Id

        public string[] ClearCountList = {
"ACHIEVEMENT_ID_CLEAR_COUNT_1",
"ACHIEVEMENT_ID_CLEAR_COUNT_2",
"ACHIEVEMENT_ID_CLEAR_COUNT_3",
"ACHIEVEMENT_ID_CLEAR_COUNT_4",
"ACHIEVEMENT_ID_CLEAR_COUNT_5"
        };
        public string[] playTimeList = {
"ACHIEVEMENT_ID_PLAY_TIME_1",
 "ACHIEVEMENT_ID_PLAY_TIME_2",
 "ACHIEVEMENT_ID_PLAY_TIME_3",
 "ACHIEVEMENT_ID_PLAY_TIME_4",
 "ACHIEVEMENT_ID_PLAY_TIME_5"
        };
        public string[] deadCountList = {
"ACHIEVEMENT_ID_DEAD_COUNT_1",
"ACHIEVEMENT_ID_DEAD_COUNT_2",
"ACHIEVEMENT_ID_DEAD_COUNT_3",
"ACHIEVEMENT_ID_DEAD_COUNT_4",
"ACHIEVEMENT_ID_DEAD_COUNT_5"
        };
        public string[] jumpCountList = {
"ACHIEVEMENT_ID_JUMP_COUNT_1",
"ACHIEVEMENT_ID_JUMP_COUNT_2",
"ACHIEVEMENT_ID_JUMP_COUNT_3",
"ACHIEVEMENT_ID_JUMP_COUNT_4",
"ACHIEVEMENT_ID_JUMP_COUNT_5"
        };

        /// <summary>
        /// Matched by exact level string in ProgessiveAchievement: index 0 for "1", 1 for "10" and
        /// 2 for "20".
        /// </summary>
        public string[] levelClearList = {
"ACHIEVEMENT_ID_LEVEL_CLEAR_1",
"ACHIEVEMENT_ID_LEVEL_CLEAR_2",
"ACHIEVEMENT_ID_LEVEL_CLEAR_3"
        };

        /// <summary>
        /// Six entries. Indexes 1 to 5 match 5, 10, 15, 20 and 25 stars. Index 0 is posted for any
        /// count up to 4 and again alongside index 1 at 5 stars.
        /// </summary>
        public string[] starCountList = {
"ACHIEVEMENT_ID_STAR_COUNT_1",
 "ACHIEVEMENT_ID_STAR_COUNT_2",
 "ACHIEVEMENT_ID_STAR_COUNT_3",
 "ACHIEVEMENT_ID_STAR_COUNT_4",
 "ACHIEVEMENT_ID_STAR_COUNT_5",
 "ACHIEVEMENT_ID_STAR_COUNT_6"
        };
    }

    /// <summary>
    /// Created on the first ProgessiveAchievement call and kept for the life of this component.
    /// </summary>
    private IDs ids;
    private static System.Action<bool> callback;
    /// <summary>
    /// Cleared only once a sign-in attempt has started, so a call made while offline leaves it set
    /// and a later call can still try.
    /// </summary>
    private bool firstLoad = true;

    /// <summary>
    /// Reports only whether the device has a carrier or local network route; it does not test that
    /// any server can actually be reached.
    /// </summary>
    private bool CheckInternet()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
    }

    public void InitGpgsLogin()
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the Social.Active platform, so the Social calls below and in
        // postAchievement go to Google Play Games.
        GooglePlayGames.PlayGamesPlatform.Activate();

        if (CheckInternet() && firstLoad)
        {
            // 인터넷 연결이 되어 있으면 로그인 시도 후 로그인 완료 체크
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Sign in Success");
                }
                else
                {
                    Debug.Log("Sign in Fail");
                }
            });

            // Set right after the request is issued, before its result is known, so a failed
            // sign-in is not retried by later calls on this instance.
            firstLoad = false;
        }
    }

    /// <summary>
    /// Every tier whose threshold the value meets is posted on each call, not just the newest one,
    /// and postAchievement then drops tiers already flagged in PlayerPrefs. Except for LevelClear,
    /// value goes through int.Parse, so a non-numeric or out-of-range string throws before anything
    /// is posted. A type with no branch here does nothing.
    /// </summary>
    public void ProgessiveAchievement(AchievementType type, string value)
    {
        Debug.Log(type + "//////" + value);
        if (ids == null)
        {
            ids = new IDs();
        }
        if (type == AchievementType.ClearCount)
        {
            if (type.Equals(AchievementType.ClearCount))
            {
                int recvValue = int.Parse(value);

                // Inclusive thresholds 5, 10, 20, 50 and 100 map to indexes 0 to 4; for example,
                // 25 clears posts indexes 0, 1 and 2.
                if (recvValue >= 5)
                {
                    postAchievement(ids.ClearCountList[0]);
                    MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.ClearCountList[0]);
                }
                if (recvValue >= 10)
                {
                    postAchievement(ids.ClearCountList[1]);
                    MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.ClearCountList[1]);
                }
                if (recvValue >= 20)
                {
                    postAchievement(ids.ClearCountList[2]);
                    MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.ClearCountList[2]);
                }
                if (recvValue >= 50)
                {
                    postAchievement(ids.ClearCountList[3]);
                    MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.ClearCountList[3]);
                }
                if (recvValue >= 100)
                {
                    postAchievement(ids.ClearCountList[4]);
                    MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.ClearCountList[4]);
                }



            }

        }
        else if (type == AchievementType.PlayTime)
        {

            int recvValue = int.Parse(value);

            // The comparisons are strictly greater than: exactly 600 unlocks nothing, while 1801
            // posts indexes 0 and 1.
            if (recvValue > 600)
            {
                postAchievement(ids.playTimeList[0]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.playTimeList[0]);
            }
            if (recvValue > 1800)
            {
                postAchievement(ids.playTimeList[1]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.playTimeList[1]);
            }
            if (recvValue > 3600)
            {
                postAchievement(ids.playTimeList[2]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.playTimeList[2]);
            }
            if (recvValue > 7200)
            {
                postAchievement(ids.playTimeList[3]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.playTimeList[3]);
            }
            if (recvValue > 18000)
            {
                postAchievement(ids.playTimeList[4]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.playTimeList[4]);
            }

        }
        else if (type == AchievementType.Jump)
        {

            int recvValue = int.Parse(value);

            // Inclusive thresholds 10, 100, 500, 1000 and 10000; for example, 750 jumps posts
            // indexes 0, 1 and 2.
            if (recvValue >= 10)
            {
                postAchievement(ids.jumpCountList[0]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.jumpCountList[0]);
            }
            if (recvValue >= 100)
            {
                postAchievement(ids.jumpCountList[1]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.jumpCountList[1]);
            }
            if (recvValue >= 500)
            {
                postAchievement(ids.jumpCountList[2]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.jumpCountList[2]);
            }
            if (recvValue >= 1000)
            {
                postAchievement(ids.jumpCountList[3]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.jumpCountList[3]);
            }
            if (recvValue >= 10000)
            {
                postAchievement(ids.jumpCountList[4]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.jumpCountList[4]);
            }
        }
        else if (type == AchievementType.Dead)
        {
            int recvValue = int.Parse(value);

            // Uses the same inclusive thresholds as the jump count, checked against the dead-count
            // list.
            if (recvValue >= 10)
            {
                postAchievement(ids.deadCountList[0]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.deadCountList[0]);
            }
            if (recvValue >= 100)
            {
                postAchievement(ids.deadCountList[1]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.deadCountList[1]);
            }
            if (recvValue >= 500)
            {
                postAchievement(ids.deadCountList[2]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.deadCountList[2]);
            }
            if (recvValue >= 1000)
            {
                postAchievement(ids.deadCountList[3]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.deadCountList[3]);
            }
            if (recvValue >= 10000)
            {
                postAchievement(ids.deadCountList[4]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.deadCountList[4]);
            }
        }
        else if (type == AchievementType.LevelClear)
        {
            // This is an exact string comparison with no parsing. Only "1", "10" and "20" post
            // anything, each posting just its own tier, so "01" or "15" post nothing.
            if (value.Equals("1"))
            {
                postAchievement(ids.levelClearList[0]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.levelClearList[0]);
            }
            else if (value.Equals("10"))
            {
                postAchievement(ids.levelClearList[1]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.levelClearList[1]);
            }
            else if (value.Equals("20"))
            {
                postAchievement(ids.levelClearList[2]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.levelClearList[2]);

            }
        }
        else if (type == AchievementType.StarCount)
        {

            int recvValue = int.Parse(value);

            // Counts of 4 or less, including zero and negatives, post only the first tier and
            // return here.
            if (recvValue <= 4)
            {
                postAchievement(ids.starCountList[0]);
                MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[0]);
                return;
            }

            // Rounds down to a multiple of 5, for example 23 becomes 20. The loop ends because the
            // value is at least 5 at this point.
            while (true)
            {

                if (recvValue % 5 == 0) break;
                else
                    recvValue--;

            }
            // Steps down by 5 and posts the tier for each multiple, so lower tiers are posted too:
            // 20 posts indexes 4, 3, 2, 1 and 0. Values above 25, such as 40, match no case until
            // they reach 25, so they post every tier.
            while (recvValue > 0)
            {
                switch (recvValue)
                {
                    case 25:
                        postAchievement(ids.starCountList[5]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[5]);
                        break;
                    case 20:
                        postAchievement(ids.starCountList[4]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[4]);
                        break;
                    case 15:
                        postAchievement(ids.starCountList[3]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[3]);
                        break;
                    case 10:
                        postAchievement(ids.starCountList[2]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[2]);
                        break;
                    // At 5 both index 1 and index 0 are posted, since otherwise the first tier is
                    // only posted by the early branch for counts under 5.
                    case 5:
                        postAchievement(ids.starCountList[1]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[1]);
                        postAchievement(ids.starCountList[0]);
                        MissionHelper.GetInstance().sendAchivement(Social.localUser.id, ids.starCountList[0]);
                        break;

                }
                recvValue = recvValue - 5;
            }
        }
    }

    public void ShowAchievement()
    {
        // Does nothing, with no message, when offline or not signed in.
        if (CheckInternet() && Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so only an ID flagged 1 after a successful
    /// report is skipped. A failed report leaves no flag and is tried again on the next call.
    /// Progress 100 reports the achievement as fully complete.
    /// </summary>
    private bool postAchievement(string key)
    {
        bool result = false;

        if (PlayerPrefs.GetInt(key) == 1)
        {
            return false;
        }

        Social.ReportProgress(key, 100, (bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(key, 1);
                result = true;
            }
        });
        // result reads true only if the success callback already ran before ReportProgress
        // returned; otherwise false is returned even if the report succeeds later.
        return result;

    }
}
