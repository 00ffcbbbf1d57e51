/*
 * Checks game services end to end: achievement totals accumulating and persisting, the tracking
 * request sent through the default HTTP proxy, sound following saved settings, ads depending on
 * reachability and scene, and saves surviving a fresh run. Each test reads its evidence from the
 * shared Log text, the saved data or Unity state, and starts a run with NewRun after the saved
 * settings it depends on are written.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Achievements, the tracking server, sound, ads and saves.
public class ServiceTests : GameTest
{
    [Fact]
    public void Achievements_KeepAndSaveTotals_ReportTiers_AndShowThemOnlyOnlineAndSignedIn()
    {
        AchievementManager achievements = AchievementManager.Instance;
        // The two string counts are added, so 4 plus 6 gives the total "10", and DEAD_COUNT_1 is
        // the only tier reported.
        achievements.CheckForUpdate(AchievementType.Dead, "4");
        achievements.CheckForUpdate(AchievementType.Dead, "6");

        Assert.Equal("10", achievements.GetAttribute.DeadCount);
        Assert.Equal("10", SaveManager.LoadAchievement().DeadCount);
        Assert.Equal(new[] { "DEAD_COUNT_1" }, Reported());

        // The log length is recorded so that only output written after this point is inspected;
        // showing achievements while offline and signed out must add nothing.
        int logged = Log.ToString().Length;
        achievements.gpgsManager.ShowAchievement();
        Assert.Equal(logged, Log.ToString().Length);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        achievements.gpgsManager.InitGpgsLogin();
        achievements.gpgsManager.ShowAchievement();
        Assert.Contains("Achievement ACHIEVEMENT_ID_DEAD_COUNT_1: 100", Log.ToString().Substring(logged));
    }

    [Fact]
    public async Task TrackingServer_GetsTheAchievementFormThroughTheProxy_ButNothingOfflineOrWithoutAccount()
    {
        // Port 0 lets the system choose a free port, and this listener then stands in as the
        // proxy, so the request never leaves the machine.
        TcpListener receiver = new TcpListener(IPAddress.Loopback, 0);
        receiver.Start();
        IWebProxy proxy = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)receiver.LocalEndpoint).Port);
        try
        {
            // The first call is made while offline and the second with an empty account; neither
            // may create the HttpHelper object.
            MissionHelper.GetInstance().sendAchivement("player1", "ACHIEVEMENT_ID_JUMP_COUNT_1");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            MissionHelper.GetInstance().sendAchivement(string.Empty, "ACHIEVEMENT_ID_JUMP_COUNT_1");
            Assert.Null(GameObject.Find("HttpHelper"));

            // Receiving starts before the send so the connection is accepted as soon as it
            // arrives.
            Task<string> received = Receive(receiver);
            MissionHelper.GetInstance().sendAchivement("player1", "ACHIEVEMENT_ID_JUMP_COUNT_1");

            // A five-second delay bounds the wait: on timeout WhenAny returns the delay task and
            // Assert.Same fails instead of the test hanging.
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(5000)));
            string request = await received;
            Assert.StartsWith("POST http://track-op.example:2988/track/event ", request);
            Assert.Contains("\r\n\r\naccount=player1&packagename=", request);
            Assert.EndsWith("&eventType=achievement&achievementid=ACHIEVEMENT_ID_JUMP_COUNT_1", request);
        }
        finally
        {
            // The proxy is restored in finally so later tests are not routed to a stopped
            // listener.
            HttpClient.DefaultProxy = proxy;
            receiver.Stop();
        }
    }

    // Reads one request and answers 200.
    static async Task<string> Receive(TcpListener receiver)
    {
        using (TcpClient client = await receiver.AcceptTcpClientAsync())
        {
            NetworkStream stream = client.GetStream();
            StringBuilder request = new StringBuilder();
            byte[] buffer = new byte[4096];
            while (true)
            {
                string text = request.ToString();
                int body = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int length = text.IndexOf("Content-Length: ", StringComparison.OrdinalIgnoreCase);
                // Answers once the blank line ending the headers is present and the body is at
                // least Content-Length long; the value runs from 16 characters past
                // "Content-Length: " to the next '\r', so "Content-Length: 42\r" needs 42
                // characters after the blank line.
                if (body >= 0 && length >= 0 && text.Length - body - 4 >= int.Parse(text.Substring(length + 16, text.IndexOf('\r', length) - length - 16)))
                {
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    await stream.WriteAsync(answer, 0, answer.Length);
                    return text;
                }
                int read = await stream.ReadAsync(buffer, 0, buffer.Length);
                // ASCII decoding gives one character per byte, so the character count matches
                // Content-Length for an ASCII body.
                request.Append(Encoding.ASCII.GetString(buffer, 0, read));
            }
        }
    }

    [Fact]
    public void Sound_FollowsTheSavedSettings_AndSetBgmTogglesTheMusic()
    {
        // Both settings are saved before NewRun so the new run starts with music and effects off.
        SaveManager.SaveBgmStatus("false");
        SaveManager.SaveEffectStatus("false");
        NewRun();
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        Assert.False(SoundManager.isEffect);

        Play(1);
        // With effects saved off, a tap leaves the player's AudioSource silent.
        Run("tap");
        Assert.False(Player.GetComponent<AudioSource>().isPlaying);

        // SetBgm toggles the music, off to on, then back off.
        SoundManager.Instance.SetBgm();
        Assert.True(music.isPlaying);
        SoundManager.Instance.SetBgm();
        Assert.False(music.isPlaying);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Interstitial_ShowsOnTheWayBackToMainOnlyWhenOnline(bool online)
    {
        Online = online;
        NewRun();
        Play(1);
        Run("esc");
        // Waiting 1.2 seconds after esc lets the return to the main scene go far enough for an
        // online run to log the interstitial.
        Run("wait 1.2");

        Assert.Equal(online, Log.ToString().Contains("Interstitial ad shown"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VideoAd_ResumesTheGame_OrQuitsOnTheTitleScene(bool online)
    {
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        SceneManager.Instance.SetCurrentScene(SCENE_TYPE.GAME_SCENE);
        // isStop is set first so the assert shows that ShowAd clears it in both reachability
        // cases.
        GameManager.isStop = true;
        UnityAdsHelper.Instance.ShowAd();
        Assert.False(GameManager.isStop);
        Assert.False(Engine.HasQuit);
        Assert.Equal(online, Log.ToString().Contains("Video ad shown"));

        // On the title scene ShowAd quits the application instead of resuming.
        SceneManager.Instance.SetCurrentScene(SCENE_TYPE.TITLE_SCENE);
        UnityAdsHelper.Instance.ShowAd();
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void Saves_SurviveANewRun_AndDeleteAllFilesForgetsTheClearList()
    {
        SaveManager.SaveLevel("7");
        SaveManager.SaveWorld("3");
        SaveManager.SaveAllClear();
        SaveManager.SaveBgmStatus("false");
        SaveManager.SaveStatusTutorial("true");
        // Entry 2 is replaced directly in memory and only persisted by SaveClearInforClass.
        GameManager.Instance.ClearInforList[2] = new ClearInformation("3", "4", "true");
        SaveManager.SaveClearInforClass();
        AchievementManager.Instance.CheckForUpdate(AchievementType.Jump, "12");

        NewRun();

        // The expected order is level, world, AllClear (saved as "True"), music and tutorial.
        Assert.Equal("7 3 True false true", string.Join(" ", SaveManager.LoadLevel(), SaveManager.LoadWorld(),
            ES2.Load<string>("AllClear"), SaveManager.GetBgmStatus(), SaveManager.GetStatusTutorial()));
        Assert.Equal("4", GameManager.Instance.ClearInforList[2].ClearCount);
        Assert.Equal("12", AchievementManager.Instance.GetAttribute.JumpCount);

        SaveManager.DeleteAllFiles();
        // After DeleteAllFiles the clear list loads as null, and the next run rebuilds entry 2
        // with a count of "0".
        Assert.Null(SaveManager.LoadClearInformation());
        NewRun();
        Assert.Equal("0", GameManager.Instance.ClearInforList[2].ClearCount);
    }
}
