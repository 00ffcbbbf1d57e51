/*
 * Static persistence layer over ES2 for settings, progress and achievement data. Simple string
 * values are saved under keys whose query part turns on encryption with PASS. The achievement
 * object and the clear-information list pass the same options through an ES2Settings object and a
 * "tag=data" key. The level and world loaders create their entry with "1" on first use. The bgm,
 * effect and tutorial getters have no such fallback and rely on SaveAtFirst_Init having written
 * their defaults.
 */
using UnityEngine;
using System.Collections.Generic;




public class SaveManager : MonoBehaviour
{

    /// <summary>
    /// Create writes its argument into a static field shared by every instance and returns a new,
    /// empty object.
    /// </summary>
    [System.Serializable]
    public class wrapClass
    {
        static string[] savedata;

        public static wrapClass Create(string[] param)
        {
            wrapClass tmp = new wrapClass();
            savedata = param;
            return tmp;
        }
    }

    static Dictionary<string, object> _data = new Dictionary<string, object>();
    /// <summary>
    /// The encryption password for every encrypted entry here; data already saved was written with
    /// this value.
    /// </summary>
    const string PASS = "YOUR_SAVE_PASSWORD";

    /// <summary>
    /// 최초 저장데이터 만들기
    /// </summary>
    public static void SaveAtFirst_Init()
    {
        // Each default is written only when its key is missing, so running this at every start
        // keeps the player's saved choices.
        if (!ES2.Exists("StatusBgm"))
        {
            ES2.Save("true", "StatusBgm?encrypt=true&password=" + PASS);
        }//bgm on/off...

        if (!ES2.Exists("StatusEffect"))
        {
            ES2.Save("true", "StatusEffect?encrypt=true&password=" + PASS);
        }//etc on/off...

        if (!ES2.Exists("StatusTutorial"))
        {
            ES2.Save("false", "StatusTutorial?encrypt=true&password=" + PASS);
        }//tutorial on/off...
    }


    /// <summary>
    /// 레벨 정보 불러오기
    /// </summary>
    public static string LoadLevel()
    {
        // The first call stores "1" and returns it; later calls return the saved string unchanged.
        string level = "1";

        if (!ES2.Exists("LevelInfo"))
        {
            ES2.Save<string>("1", "LevelInfo?encrypt=true&password=" + PASS);
        }
        else
        {
            level = ES2.Load<string>("LevelInfo?encrypt=true&password=" + PASS);
        }

        return level;
    }


    /// <summary>
    /// 레벨 정보 저장하기
    /// </summary>
    public static void SaveLevel(string newLevel)
    {
        ES2.Save(newLevel, "LevelInfo?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 어트리뷰트 정보 불러오기
    /// </summary>
    public static AchievementAttribute LoadAchievement()
    {
        ES2Settings setData = new ES2Settings();
        setData.encrypt = true;
        setData.encryptionPassword = PASS;

        // Reads the same key, tag and settings that SaveAchievement writes.
        AchievementAttribute SaveData = ES2.Load<AchievementAttribute>("AchievementAttribute?tag=data", setData);
        return SaveData;
    }


    /// <summary>
    /// 어트리뷰트 저장하기...
    /// </summary>
    public static void SaveAchievement()
    {
        ES2Settings setData = new ES2Settings();
        setData.encrypt = true;
        setData.encryptionPassword = PASS;

        ES2.Save<AchievementAttribute>(AchievementManager.Instance.GetAttribute, "AchievementAttribute?tag=data", setData);
    }

    /// <summary>
    /// 엔딩 플래그 정보 불러오기
    /// </summary>
    public static List<ClearInformation> LoadClearInformation()
    {
        // "LevelInforList" is only a marker; the list itself lives in "mytext.txt" under tag data.
        // Without the marker this returns null, so callers must handle null.
        if (!ES2.Exists("LevelInforList"))
        {
            return null;
        }

        ES2Settings setData = new ES2Settings();
        setData.encrypt = true;
        setData.encryptionPassword = PASS;

        List<ClearInformation> SaveData = ES2.LoadList<ClearInformation>("mytext.txt?tag=data", setData);
        return SaveData;
    }

    // 파일삭제
    public static void DeleteAllFiles()
    {
        // Deleting the marker makes LoadClearInformation return null, but the list entry itself is
        // left in place.
        if (ES2.Exists("LevelInforList"))
            ES2.Delete("LevelInforList");
    }

    /// <summary>
    /// 엔딩 플래그 정보 저장하기
    /// </summary>
    public static void SaveClearInforClass()
    {
        List<ClearInformation> data = GameManager.Instance.ClearInforList;

        ES2Settings setData = new ES2Settings();
        setData.encrypt = true;
        setData.encryptionPassword = PASS;

        ES2.Save<ClearInformation>(data, "mytext.txt?tag=data", setData);

        // The marker is written unencrypted and after the list. Only its existence is checked,
        // never its value.
        ES2.Save<string>("str", "LevelInforList");
    }

    /// <summary>
    /// 월드 정보 불러오기
    /// </summary>
    public static string LoadWorld()
    {
        string world = "1";

        if (!ES2.Exists("WorldInfo"))
        {
            ES2.Save<string>("1", "WorldInfo?encrypt=true&password=" + PASS);
        }
        else
        {
            world = ES2.Load<string>("WorldInfo?encrypt=true&password=" + PASS);
        }

        return world;
    }

    /// <summary>
    /// 월드 정보 저장하기
    /// </summary>
    public static void SaveWorld(string newWorld)
    {
        ES2.Save(newWorld, "WorldInfo?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 마지막 레벨 클리어일 경우
    /// </summary>
    public static void SaveAllClear()
    {
        // Stored as "True" with a capital T, unlike the lowercase flags above.
        ES2.Save("True", "AllClear?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 배경음 on/off 저장
    /// </summary>
    public static void SaveBgmStatus(string status)
    {
        ES2.Save(status, "StatusBgm?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 배경음 on/off 불러오기
    /// </summary>
    public static string GetBgmStatus()
    {
        // There is no existence check here, so SaveAtFirst_Init must have run to create the key.
        return ES2.Load<string>("StatusBgm?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 효과음 on/off 저장
    /// </summary>
    /// <param name="status"></param>
    public static void SaveEffectStatus(string status)
    {
        ES2.Save(status, "StatusEffect?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 효과음 on/off 불러오기...
    /// </summary>
    public static string GetEffectStatus()
    {
        return ES2.Load<string>("StatusEffect?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 튜토리얼 시청여부 가져오기
    /// </summary>
    public static string GetStatusTutorial()
    {
        // TutorialManager passes this string to bool.Parse, so it must stay a "true" or "false"
        // value.
        return ES2.Load<string>("StatusTutorial?encrypt=true&password=" + PASS);
    }

    /// <summary>
    /// 튜토리얼 시청여부 저장하기
    /// </summary>
    public static void SaveStatusTutorial(string status)
    {
        ES2.Save<string>(status, "StatusTutorial?encrypt=true&password=" + PASS);
    }
}
