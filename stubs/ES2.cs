// Stand-in for the Easy Save 2 plug-in (ES2), not rebuilt: values and lists saved as JSON. A path
// reads "name?option=value&...": name is a file under Application.persistentDataPath and the tag
// option picks an entry in it (one default entry without it); encrypt and password are accepted.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class ES2Settings
{
    public bool encrypt;
    public string encryptionPassword;
}

public static class ES2
{
    public static void Save<T>(T param, string identifier)
    {
        Write(identifier, JsonSerializer.SerializeToNode(param));
    }

    public static void Save<T>(T param, string identifier, ES2Settings settings)
    {
        Write(identifier, JsonSerializer.SerializeToNode(param));
    }

    public static void Save<T>(List<T> param, string identifier, ES2Settings settings)
    {
        Write(identifier, JsonSerializer.SerializeToNode(param));
    }

    public static T Load<T>(string identifier)
    {
        return Read(identifier).Deserialize<T>();
    }

    public static T Load<T>(string identifier, ES2Settings settings)
    {
        return Read(identifier).Deserialize<T>();
    }

    public static List<T> LoadList<T>(string identifier, ES2Settings settings)
    {
        return Read(identifier).Deserialize<List<T>>();
    }

    // True once anything was saved under the name.
    public static bool Exists(string identifier)
    {
        string tag;
        return File.Exists(FileOf(identifier, out tag));
    }

    public static void Delete(string identifier)
    {
        string tag;
        File.Delete(FileOf(identifier, out tag));
    }

    static string FileOf(string identifier, out string tag)
    {
        string[] parts = identifier.Split('?');
        tag = string.Empty;
        foreach (string option in parts.Length > 1 ? parts[1].Split('&') : new string[0])
        {
            if (option.StartsWith("tag="))
            {
                tag = option.Substring(4);
            }
        }
        return Path.Combine(Application.persistentDataPath, parts[0]);
    }

    static JsonObject Entries(string file)
    {
        return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
    }

    static void Write(string identifier, JsonNode value)
    {
        string tag;
        string file = FileOf(identifier, out tag);
        JsonObject entries = Entries(file);
        entries[tag] = value;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(file, entries.ToJsonString());
    }

    // Loading what was never saved throws.
    static JsonNode Read(string identifier)
    {
        string tag;
        string file = FileOf(identifier, out tag);
        JsonNode value = Entries(file)[tag];
        if (value == null)
        {
            throw new KeyNotFoundException("Nothing saved under " + identifier);
        }
        return value;
    }
}
