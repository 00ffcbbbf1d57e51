using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game as the host does, on a clear world with a fresh save folder, offline
// unless it says otherwise, and reads what the scripts and the host log.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected bool Online;
    readonly TextWriter mConsole = Console.Out;
    readonly TextWriter mErrors = Console.Error;
    readonly string mSaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Console.SetOut(Log);
        Console.SetError(Log);
        Application.persistentDataPath = mSaveFolder;
        NewRun();
    }

    // A new run of the program over the same save folder, up to the main scene's start.
    protected void NewRun()
    {
        Engine.Clear();
        Application.internetReachability = Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        GameManager.isStop = false;
        NonPhysicsPlayerTester.JumpCount.Clear().Append("0");
        Program.Setup();
    }

    protected static string Run(string command)
    {
        return Program.Run(command);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Program.FRAME);
        }
    }

    // Presses start on the main scene with the tutorial seen, and taps the tab when asked.
    protected static void Play(int level, bool tab = true)
    {
        SaveManager.SaveStatusTutorial("true");
        SaveManager.SaveLevel(level.ToString());
        Run("tap");
        Run("wait 2");
        if (tab)
        {
            Run("tap");
        }
    }

    // Two jumps reach the finish switch of the plain maps; the next level then loads.
    protected static string ClearLevel()
    {
        Run("tap");
        Run("wait 1.2");
        Run("tap");
        return Run("wait 2");
    }

    protected static Transform Player
    {
        get { return GameManager.Instance.Player; }
    }

    protected static NonPhysicsPlayerTester Jumper
    {
        get { return Player.GetComponent<NonPhysicsPlayerTester>(); }
    }

    // Places a pool object in the level, with its prefab's tag, as LevelController does with a
    // map entry.
    protected static Transform Spawn(string name, float x, float y, string attribute = "")
    {
        Transform next = PoolController.instance.GetObjectsFromPool(name).First(t => !t.gameObject.activeSelf);
        PoolController.instance.UsePoolObject(new TransInfor(name, new Vector3(x, y, 0), next.tag, attribute));
        return next;
    }

    // What Social recorded, as ShowAchievementsUI prints it.
    protected string[] Reported()
    {
        int from = Log.ToString().Length;
        Social.ShowAchievementsUI();
        return Log.ToString().Substring(from).Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(l => l.Replace("Achievement ACHIEVEMENT_ID_", string.Empty).Replace(": 100", string.Empty).Trim()).ToArray();
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        Console.SetError(mErrors);
        Engine.Clear();
        if (Directory.Exists(mSaveFolder))
        {
            Directory.Delete(mSaveFolder, true);
        }
    }
}
