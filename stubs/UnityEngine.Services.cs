// Stand-in for the Unity engine (UnityEngine), not rebuilt: camera, sprite renderer, animator and
// audio components kept plain, WWW doing real HTTP through HttpClient, PlayerPrefs kept in a
// file, and Social, a plain stand-in for the Play Games sign-in and achievements service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The active camera on an object tagged MainCamera.
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
    }

    // Plays nothing; it only keeps what the scripts set and whether it is playing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // A GET, or a POST of the form's fields; a coroutine that yields it resumes once it is done.
    public class WWW : IEnumerator, IDisposable
    {
        readonly HttpClient client = new HttpClient();
        readonly Task<HttpResponseMessage> request;

        public WWW(string url)
        {
            request = client.GetAsync(url);
        }

        public WWW(string url, WWWForm form)
        {
            request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        // Null on success, else the failure.
        public string error
        {
            get
            {
                if (!isDone || request.IsCompletedSuccessfully && request.Result.IsSuccessStatusCode)
                {
                    return null;
                }
                if (request.IsCompletedSuccessfully)
                {
                    return (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
                }
                return request.Exception == null ? "canceled" : request.Exception.GetBaseException().Message;
            }
        }

        public void Dispose()
        {
            client.Dispose();
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !isDone;
        }

        public void Reset()
        {
        }
    }

    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; internal set; }
        public string id { get; internal set; }

        // Signs in at once with the machine's user name.
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            id = Environment.UserName;
            callback(true);
        }
    }

    public static class Social
    {
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static LocalUser localUser { get; private set; } = new LocalUser();

        public static void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            progress[achievementID] = value;
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            foreach (KeyValuePair<string, double> achievement in progress)
            {
                Debug.Log("Achievement " + achievement.Key + ": " + achievement.Value);
            }
        }

        internal static void Reset()
        {
            progress.Clear();
            localUser = new LocalUser();
        }
    }
}
