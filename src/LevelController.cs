/*
 * Runs the level lifecycle: loads the saved level, spawns its pooled objects, counts attempts,
 * records clears and reports achievements. The level number and attempt number are kept as
 * StringBuilder lengths. Start calls UpdateLevel; after a clear, UpdateStarter delays UpdateLevel,
 * which calls ClearLevel first. A death calls ResetLevel, then StartReset one second later; a tap
 * on the start object calls OnTouchedTabToObj.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using TMPro;
using EasyMobile;

[RequireComponent(typeof(MapLoader), typeof(TutorialManager))]
public class LevelController : MonoBehaviour {

    public static LevelController instance;
    private void Awake()
    {
        instance = this;
        mMaploader = GetComponent<MapLoader>();
        mLevelResources = new List<TransInfor>();
        mSound = GetComponent<AudioSource>();
        mTutorial = GetComponent<TutorialManager>();
    }

    private MapLoader mMaploader;
    private List<TransInfor> mLevelResources;
    /// <summary>
    /// Its length is the current level number; the characters themselves do not matter.
    /// </summary>
    private StringBuilder mCurrentLevel = new StringBuilder();
    public GameObject mTabToObj;
    private TutorialManager mTutorial;
    public TextMeshPro levelText;
    public TextMeshPro attemptText;
    private bool isSeeTutorial = false;
    private string levelTemp;
    private ClearInformation inforType;
    private bool isFirst = true;
    private bool isClear;
    private AudioSource mSound;
    private bool isReseting;

    // Use this for initialization
    void Start()
    {
        UpdateLevel();
       
    }

    /// <summary>
    /// Its length is the attempt number for the current level, starting at 1.
    /// </summary>
    private StringBuilder attemptCount = new StringBuilder("1");

    public void UpdateStarter()
    {
        // isClear stays true during the 0.6 s delay, which blocks ResetLevel.
        isClear = true;
        Invoke("UpdateLevel", 0.6f);
    }

    private StringBuilder totalDeadCount = new StringBuilder("0");

    public void UpdateLevel()
    {        
        // On the first call the saved level is only loaded, not recorded as cleared.
        if (!isFirst) {
            ClearLevel();
        }

        if (mCurrentLevel.Length != 0)
        {
            mCurrentLevel.Remove(0, mCurrentLevel.Length);
        }

        // A saved "3" builds three characters, giving level 3; a level past LEVEL_COUNT returns to
        // the main scene.
        levelTemp = SaveManager.LoadLevel();
        for (int i = 0; i < int.Parse(levelTemp); i++)
        {
            mCurrentLevel.Append("0");
        }
        if (mCurrentLevel.Length > LevelSelectorController.LEVEL_COUNT)
        {
            Singleton<SceneManager>.Instance.LoadNewScene(SCENE_TYPE.MAIN_SCENE);
            return;
        }

        mTabToObj.SetActive(true);

        #region load new xml file

        // Play stays paused until the player taps the start object.
        Singleton<GameManager>.Instance.IsPlay = false;

        mLevelResources = mMaploader.ReadNextXmlFile(mCurrentLevel.Length.ToString());

        for (int i = 0; i < mLevelResources.Count; i++)
        {
            PoolController.instance.UsePoolObject(mLevelResources[i]);
        }

        isFirst = false;
        levelText.text = mCurrentLevel.Length.ToString();
        attemptText.text = "1";
        isClear = false;

        #endregion

        if (!mTutorial.isSeeTutorial)
        {
            mTutorial.StartTutorial();
        }
    }

    private void ClearLevel()
    {
        // The level-clear achievement is reported only at levels 1, 10 and 20, with the level
        // number as its value.
        if (mCurrentLevel.Length.Equals(1) || mCurrentLevel.Length.Equals(10) || mCurrentLevel.Length.Equals(20))
        {
            Singleton<AchievementManager>.Instance.CheckForUpdate(AchievementType.LevelClear, mCurrentLevel.Length.ToString());
        }
        Singleton<AchievementManager>.Instance.CheckForUpdate(AchievementType.ClearCount, "1");

        // The record is a struct copy, so it is written back after it has been changed.
        inforType = Singleton<GameManager>.Instance.ClearInforList[(mCurrentLevel.Length) - 1];
        // A first clear stores the attempt count; later clears replace it only when they used
        // fewer attempts. For example, a stored "4" and a clear on attempt 2 give "2".
        if (inforType.IsClear.Equals(null) || inforType.IsClear.Equals(string.Empty))
        {
			inforType.ClearCount = attemptCount.Length.ToString();
		}
		else if ((attemptCount.Length < int.Parse(inforType.ClearCount)))
        {
			inforType.ClearCount = attemptCount.Length.ToString();
		}
        inforType.IsClear = "true";        
        Singleton<GameManager>.Instance.ClearInforList [(mCurrentLevel.Length) - 1] = inforType;

        SaveManager.SaveClearInforClass();

        #region save levels

        // Adds one to the level and saves it, so the next UpdateLevel loads the following level.
        mCurrentLevel.Append("0");
        SaveManager.SaveLevel(mCurrentLevel.Length.ToString());

        #endregion

        #region change camera

        Camera.main.transform.parent = null;
        Camera.main.transform.position = new Vector3(6, 0, -10f);
        Camera.main.GetComponent<CameraFollow>().enabled = true;

        #endregion

        #region set player

        Singleton<GameManager>.Instance.Player.GetComponent<tk2dSprite>().color = Color.white;
		PoolController.instance.DeSpawn();
        attemptCount.Remove(0,attemptCount.Length);
        attemptCount.Append("1");

        #endregion
    }

    public void ResetLevel()
    {
        // Ignores further deaths while a reset is pending or a clear is in progress.
        if (isReseting || isClear)
        {
            return;
        }

        if (SoundManager.isEffect)
        {
            mSound.Play();
        }
        isReseting = true;
        Singleton<GameManager>.Instance.IsPlay = false;

        PoolController.instance.UseEffectObject("diedEffect",Singleton<GameManager>.Instance.Player.transform.position);        
		Camera.main.transform.GetComponent<CameraFollow>().enabled = false;
		Singleton<GameManager>.Instance.Player.position = new Vector3(0f, 0f, 0f);
		// The one-second delay lets the death effect play before objects reset.
		Invoke ("StartReset", 1f);
    }

	private void StartReset()
	{
		PoolController.instance.StopEffectObject("diedEffect");
		mTabToObj.SetActive(true);
		Camera.main.transform.GetComponent<CameraFollow> ().enabled = true;
		Camera.main.transform.position = new Vector3 (6f, 0f, -10f);
		PoolController.instance.ResetObject();

		// Each reset adds one attempt, shows it and reports one death.
		attemptCount.Append("0");
		attemptText.text = attemptCount.Length.ToString();

		Singleton<AchievementManager>.Instance.CheckForUpdate(AchievementType.Dead, "1");
	}

    public void OnTouchedTabToObj()
    {
        // Clearing isReseting lets the next death trigger a reset again.
        isReseting = false;
		AchievementCheck ();
        PoolController.instance.StartObject();
        Singleton<GameManager>.Instance.IsPlay = true;
		GameManager.isStop = false;

        mTabToObj.SetActive(false);
    }

	private void AchievementCheck() {
		// Reports jumps minus the initial character, then leaves only that character, so each
		// report counts the jumps since the last one.
		if (!NonPhysicsPlayerTester.JumpCount.Length.Equals (0)) {
			Singleton<AchievementManager>.Instance.CheckForUpdate (AchievementType.Jump, (NonPhysicsPlayerTester.JumpCount.Length - 1).ToString ());
            NonPhysicsPlayerTester.JumpCount.Remove(0, NonPhysicsPlayerTester.JumpCount.Length);
            NonPhysicsPlayerTester.JumpCount.Append("0");
		}
	}
}
