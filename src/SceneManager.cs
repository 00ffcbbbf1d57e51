/*
 * Drives scene changes behind a full-screen sprite overlay. LoadNewScene plays an intro effect,
 * RecoveryAlpha loads the target scene while fading the overlay out, and RecoveryPosition moves
 * the overlay aside afterwards. currentScene, set by LoadNewScene or SetCurrentScene, chooses
 * which scene RecoveryAlpha loads and how Escape behaves. Escape also reports play time measured
 * from the last load of build index 1.
 */
using UnityEngine;
using System;

/// <summary>
/// Scene 관리 매니저 
/// 
/// control scene manager
/// </summary>

public class SceneManager : Singleton<SceneManager>
{
    GameObject sceneObj = null;
    GameObject motionBg = null;
    SpriteRenderer sceneSprite;
    SCENE_TYPE currentScene;

    private DateTime startTime;


    protected SceneManager() { }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(currentScene == SCENE_TYPE.MAIN_SCENE)
                Application.Quit();
            else
			{
				LoadNewScene(SCENE_TYPE.MAIN_SCENE);
                TimeSpan Span = DateTime.Now - startTime;
                // Elapsed time is truncated to whole seconds before being sent, so 125.7 s becomes
                // "125".
                Singleton<AchievementManager>.Instance.CheckForUpdate(AchievementType.PlayTime, ((int)(Span.TotalSeconds)).ToString());
			}
        }
    }

    void OnLevelWasLoaded(int index)
    {
        if(index == 1)
            startTime = System.DateTime.Now;
    }

    /// <summary>
    /// init 미리 필요한 sprite를 load 시킨다! 
    /// </summary>
    public void SetResources()
    {
        LoadSceneSprite();
        currentScene = SCENE_TYPE.MAIN_SCENE;
    }

    void LoadSceneSprite()
    {
        // Placed at z -9, in front of the scene, and kept fully transparent until a transition
        // fades it in.
        sceneObj = Instantiate(Resources.Load("Prefabs/sceneSprite")) as GameObject;
        sceneObj.transform.position = new Vector3(0, 0, -9f);

        sceneSprite = sceneObj.GetComponent<SpriteRenderer>();
        sceneSprite.color = Color.clear;

        if (currentScene == SCENE_TYPE.MAIN_SCENE) {
            motionBg = GameObject.Find("motionBg");
		}
    }

    /// <summary>
    /// 다른 스크린으로 이동하기 , 각각의 진입 방식이 다르기때문에 
    /// 클래스마다 만들어 주었다
    /// </summary>
    /// <param name="pNewScene"> NEW SCENE TYPE </param>
    public void LoadNewScene(SCENE_TYPE pNewScene)
    {
        if (sceneSprite == null)
            LoadSceneSprite();

        currentScene = pNewScene;

        // GAME_SCENE stretches motionBg to 45 on Y over 1.5 s, other types fade the overlay in
        // over 1 s, and LEVEL_CHANGE shows it opaque at once. Every path ends in RecoveryAlpha.
        if (pNewScene != SCENE_TYPE.LEVEL_CHANGE)
        {
            if (pNewScene == SCENE_TYPE.GAME_SCENE)
            {
                LeanTween.scaleY(motionBg, 45f, 1.5f).setEase(LeanTweenType.easeInCubic).setOnComplete(RecoveryAlpha);
            }
            else
            {
                LeanTween.alpha(sceneSprite.gameObject, 1f, 1f).setOnComplete(RecoveryAlpha);
            }
            
        }
        else
        {
            sceneSprite.color = Color.white;
            RecoveryAlpha();
        }

    }

    public void LoadNewLevel()
    {
        // Loads the game scene directly, with no overlay or tween.
        Application.LoadLevel("game");
    }

    void RecoveryAlpha()
    {
        LeanTween.alpha(sceneSprite.gameObject, 0f, 1f).setOnComplete(RecoveryPosition);

        // LEVEL_CHANGE loads no scene here; it only fades the overlay out and schedules
        // DisplayTabToObj.
        if (currentScene.Equals(SCENE_TYPE.MAIN_SCENE))
        {
            Application.LoadLevel("main");
			Singleton<AdmobHelper>.Instance.ShowAD();

        }else if (currentScene.Equals(SCENE_TYPE.GAME_SCENE))
        {
            Application.LoadLevel("game");
        }
        
        if (currentScene == SCENE_TYPE.LEVEL_CHANGE || currentScene == SCENE_TYPE.GAME_SCENE)
        {
            // Half a second later GameManager.isStop is set, for both level changes and game
            // entry.
            Invoke("DisplayTabToObj", 0.5f);
        }
    }

    void DisplayTabToObj() 
    {
        GameManager.isStop = true;
    }

    void RecoveryPosition()
    {
        sceneSprite.transform.position = new Vector3(0, -10f, -9f);
    }

    public SCENE_TYPE GetCurrentScene()
    {
        return currentScene;
    }

    public void SetCurrentScene(SCENE_TYPE nextScene)
    {
        currentScene = nextScene;
    }
}
