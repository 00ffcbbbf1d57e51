/*
 * Plays the tutorial as a slideshow on one sprite while the game is frozen, unless the saved
 * tutorial flag says it was already seen.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{

    //튜토리얼 스프라이트 
    public tk2dSprite tutorialSprite;

    string[] tutorialList = { "tutorial_1" ,"tutorial_2" , "tutorial_3" , "tutorial_4" , "tutorial_5", "tutorial_6" };
    /// <summary>
    /// Starts at 1, so the first swap shows tutorialList[1]. After tutorialList[5] is shown, the
    /// next 3 s ends the tutorial.
    /// </summary>
    int index = 1;

    //보셨어요?
    [HideInInspector]
    public bool isSeeTutorial;
    bool isStartTutorial;
    float interval;

    void Awake()
    {
        isSeeTutorial = bool.Parse(SaveManager.GetStatusTutorial());
    }

    public void StartTutorial() 
    {
        SaveManager.SaveStatusTutorial("true");
        tutorialSprite.gameObject.SetActive(true);
    }

    void LateUpdate()
    {
        if (isSeeTutorial)
        {
            return;
        }
        
        // The game is frozen again every frame until the tutorial ends, which is why interval
        // counts unscaled time.
        Time.timeScale = 0;
        GameManager.isStop = true;


        if (interval >= 3)
        {
            if (index == tutorialList.Length)
            {
                isSeeTutorial = true;
                tutorialSprite.gameObject.SetActive(false);
                Time.timeScale = 1.3f;
                GameManager.isStop = false;
            }
            else
            {
                tutorialSprite.SetSprite(tutorialList[index++]);
            }
            interval = 0f;
        }

        interval += Time.unscaledDeltaTime;
    
    }
}
