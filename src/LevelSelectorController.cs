using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main scene's controller and the game's start: prepares the saves, sound, scene fader,
/// achievements, ads and clear list, and its start button loads the game scene.
/// </summary>
public class LevelSelectorController : MonoBehaviour
{
    public const int LEVEL_COUNT = 25;

    public static bool isStartGame;

    void Start()
    {
        isStartGame = false;
        SaveManager.SaveAtFirst_Init();

        Singleton<SoundManager>.Instance.SetSoundResources();
        Singleton<SceneManager>.Instance.SetResources();
        Singleton<AchievementManager>.Instance.InitAttributeManager();
        Singleton<AdmobHelper>.Instance.SetAdmobInit();
        Singleton<UnityAdsHelper>.Instance.AdInit();

        // Without a saved list, every level starts uncleared.
        List<ClearInformation> clearList = SaveManager.LoadClearInformation();
        if (clearList == null)
        {
            clearList = new List<ClearInformation>();
            for (int i = 1; i <= LEVEL_COUNT; i++)
            {
                clearList.Add(new ClearInformation(i.ToString(), "0", string.Empty));
            }
        }
        Singleton<GameManager>.Instance.ClearInforList = clearList;
    }

    public void OnTouchedStartButton()
    {
        isStartGame = true;
        Singleton<SceneManager>.Instance.LoadNewScene(SCENE_TYPE.GAME_SCENE);
    }
}
