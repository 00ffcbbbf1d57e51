using System;
using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds the scenes and prefabs in code, loads the main
/// scene, then runs frames for the commands typed on standard input and prints a status line
/// after each.
/// </summary>
public static class Program
{
    public const float FRAME = 1f / 60f;
    public const int PLATFORM_LAYER = 8;

    private static LevelSelectorController mSelector;
    private static Transform[] mPoolItems;
    private static int[] mPoolLength;

    public static void Main()
    {
        Setup();

        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Registers the scenes and prefabs and loads the main scene.
    /// </summary>
    public static void Setup()
    {
        Engine.Scene("main", BuildMain);
        Engine.Scene("game", BuildGame);

        GameObject sceneSprite = new GameObject("sceneSprite");
        sceneSprite.SetActive(false);
        sceneSprite.AddComponent<SpriteRenderer>();
        Engine.Prefab("Prefabs/sceneSprite", sceneSprite);

        BuildPoolItems();

        Application.LoadLevel("main");
        Engine.Frame(FRAME);
    }

    /// <summary>
    /// Runs one command: wait S, tap, hold S or esc. Returns the status line.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : string.Empty;
        float seconds = 0f;
        if (words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            verb = string.Empty;
        }
        LevelController level = LevelController.instance;

        switch (verb)
        {
            case "wait":
                Frames(seconds);
                break;
            case "tap":
                // The start button on the main scene, the tab-to-start object while it shows,
                // otherwise a touch of one frame.
                if (level == null)
                {
                    mSelector.OnTouchedStartButton();
                }
                else if (level.mTabToObj.activeSelf)
                {
                    level.OnTouchedTabToObj();
                }
                else
                {
                    Touch(FRAME);
                }
                break;
            case "hold":
                Touch(seconds);
                break;
            case "esc":
                Engine.Key(KeyCode.Escape);
                Engine.Frame(FRAME);
                break;
            default:
                Console.Error.WriteLine("Commands: wait S, tap, hold S, esc");
                break;
        }

        return Status();
    }

    private static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FRAME) && !Engine.HasQuit; i++)
        {
            Engine.Frame(FRAME);
        }
    }

    private static void Touch(float seconds)
    {
        Engine.Mouse(true);
        Frames(Math.Max(seconds, FRAME));
        Engine.Mouse(false);
        Engine.Frame(FRAME);
    }

    public static string Status()
    {
        LevelController level = LevelController.instance;
        if (level == null)
        {
            return "main";
        }

        Vector3 player = Singleton<GameManager>.Instance.Player.position;
        tk2dSprite tutorial = level.GetComponent<TutorialManager>().tutorialSprite;
        return string.Format(CultureInfo.InvariantCulture, "game level={0} attempt={1} player={2:0.00},{3:0.00} play={4} tab={5} tutorial={6}",
            level.levelText.text, level.attemptText.text, player.x, player.y,
            Singleton<GameManager>.Instance.IsPlay ? "on" : "off", level.mTabToObj.activeSelf ? "on" : "off",
            tutorial.gameObject.activeSelf ? tutorial.spriteName : "off");
    }

    /// <summary>
    /// The menu: camera, motionBg, the runner above its ground, and the level selector.
    /// </summary>
    private static void BuildMain()
    {
        MainCamera();
        new GameObject("motionBg").AddComponent<SpriteRenderer>();

        GameObject ground = new GameObject("ground");
        ground.layer = PLATFORM_LAYER;
        ground.transform.position = new Vector3(-1200f, -3f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(700f, 1f);

        GameObject runner = new GameObject("runner");
        runner.SetActive(false);
        runner.transform.position = new Vector3(-1500f, -2f, 0f);
        // Strong enough that the highest hop, 80 up, lands within the 1.5 s between hops.
        runner.AddComponent<PlayerController_Main>().gravity = -400f;
        runner.AddComponent<CharacterController2D>().platformMask = 1 << PLATFORM_LAYER;
        runner.AddComponent<AudioSource>();
        runner.AddComponent<BoxCollider2D>();
        runner.SetActive(true);

        mSelector = new GameObject("LevelSelector").AddComponent<LevelSelectorController>();
    }

    /// <summary>
    /// The game: the following camera with OBJ_STARTER, the level object and the pool.
    /// </summary>
    private static void BuildGame()
    {
        GameObject camera = MainCamera();
        camera.SetActive(false);
        camera.transform.position = new Vector3(6f, 0f, -10f);
        camera.AddComponent<CameraFollow>();
        GameObject starter = new GameObject("OBJ_STARTER");
        starter.tag = "OBJ_STARTER";
        starter.transform.parent = camera.transform;
        starter.transform.localPosition = new Vector3(10f, 0f, 10f);
        BoxCollider2D starterBox = starter.AddComponent<BoxCollider2D>();
        starterBox.size = new Vector2(1f, 100f);
        starterBox.isTrigger = true;
        camera.SetActive(true);

        // The pool sits far from the levels, since its waiting objects rest at its origin.
        GameObject pool = new GameObject("pool");
        pool.SetActive(false);
        pool.transform.position = new Vector3(-1000f, -1000f, 0f);
        pool.AddComponent<PoolController>();
        ObjectPool objectPool = pool.GetComponent<ObjectPool>();
        objectPool.poolItems = mPoolItems;
        objectPool.poolLength = mPoolLength;
        pool.SetActive(true);

        GameObject levelObject = new GameObject("level");
        levelObject.SetActive(false);
        LevelController level = levelObject.AddComponent<LevelController>();
        levelObject.AddComponent<AudioSource>();
        GameObject tutorial = new GameObject("tutorial");
        tutorial.SetActive(false);
        tutorial.transform.parent = levelObject.transform;
        levelObject.GetComponent<TutorialManager>().tutorialSprite = tutorial.AddComponent<tk2dSprite>();
        levelObject.GetComponent<TutorialManager>().tutorialSprite.SetSprite("tutorial_1");
        level.mTabToObj = new GameObject("tabToObj");
        level.levelText = new GameObject("levelText").AddComponent<TextMeshPro>();
        level.attemptText = new GameObject("attemptText").AddComponent<TextMeshPro>();
        levelObject.SetActive(true);
    }

    private static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// The pool prefabs, named as the maps name them, with their counts.
    /// </summary>
    private static void BuildPoolItems()
    {
        mPoolItems = new[]
        {
            PoolItem("player", "Player", false, typeof(NonPhysicsPlayerTester), typeof(CharacterController2D), typeof(CollisionLogic),
                typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Animator), typeof(AudioSource)),
            PoolItem("bottomGround", "Untagged", true, typeof(BottomGround), typeof(tk2dSlicedSprite)),
            PoolItem("lineBlock", "Untagged", true, typeof(LineBlock), typeof(tk2dSlicedSprite)),
            PoolItem("blink", "Untagged", true, typeof(Blink), typeof(tk2dSprite)),
            PoolItem("moveGround", "Untagged", true, typeof(MoveGround)),
            PoolItem("movingObject", "Untagged", false, typeof(MovingObject)),
            PoolItem("resizeBlock", "Untagged", true, typeof(ResizeBlock), typeof(tk2dSlicedSprite)),
            PoolItem("dropBlock", "Untagged", true, typeof(DropBlock)),
            PoolItem("onceGround", "Untagged", true, typeof(OnceGround)),
            PoolItem("brokenBlock", "Untagged", true, typeof(BrokenBlock)),
            PoolItem("mover", "Untagged", true, typeof(Mover)),
            PoolItem("gravity", "Untagged", false, typeof(Gravity)),
            PoolItem("moreJumper", "Untagged", false, typeof(MoreJumper)),
            PoolItem("bullet", "Untagged", false, typeof(Bullet)),
            PoolItem("finishSwitch", "NONRESET", false, typeof(FinishSwitch), typeof(AudioSource)),
            PoolItem("deco", "NONRESET", false, typeof(Deco), typeof(tk2dSprite)),
            PoolItem("destoryBlock", "NONRESET", true, typeof(DestoryBlock)),
            PoolItem("diedEffect", "Untagged", false, typeof(tk2dSprite)),
        };
        mPoolLength = new[] { 1, 12, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 1, 6, 3, 1 };

        mPoolItems[0].GetComponent<CharacterController2D>().platformMask = 1 << PLATFORM_LAYER;
        UnityEngine.Object.Destroy(mPoolItems[mPoolItems.Length - 1].GetComponent<BoxCollider2D>());
    }

    private static Transform PoolItem(string name, string tag, bool platform, params Type[] components)
    {
        GameObject item = new GameObject(name);
        item.SetActive(false);
        item.tag = tag;
        item.layer = platform ? PLATFORM_LAYER : 0;
        foreach (Type component in components)
        {
            item.AddComponent(component);
        }
        item.AddComponent<BoxCollider2D>().isTrigger = true;
        Engine.Prefab("Prefabs/" + name, item);
        return item.transform;
    }
}
