// Stand-in for the Unity engine's PlayerPrefs, kept in a file in the user's local application data,
// and its WWW calls, made with .NET's HTTP client (which takes the system's HTTP_PROXY).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine;

public static class PlayerPrefs
{
    private static Dictionary<string, string> _prefs;

    private static string FilePath
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp", "PlayerPrefs.txt"); }
    }

    private static Dictionary<string, string> Prefs
    {
        get
        {
            if (_prefs == null)
            {
                _prefs = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int split = line.IndexOf('=');
                        _prefs[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return _prefs;
        }
    }

    public static bool HasKey(string key)
    {
        return Prefs.ContainsKey(key);
    }

    public static string GetString(string key)
    {
        string value;
        return Prefs.TryGetValue(key, out value) ? value : "";
    }

    public static int GetInt(string key)
    {
        int value;
        return int.TryParse(GetString(key), out value) ? value : 0;
    }

    public static void SetString(string key, string value)
    {
        Prefs[key] = value;
    }

    public static void SetInt(string key, int value)
    {
        Prefs[key] = value.ToString();
    }

    public static void DeleteKey(string key)
    {
        Prefs.Remove(key);
    }

    /// <summary>
    /// Changes reach the file only through this call; Unity also writes the preferences when the
    /// application quits.
    /// </summary>
    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pref in Prefs)
        {
            lines.Add(pref.Key + "=" + pref.Value);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllLines(FilePath, lines);
    }
}

public class WWWForm
{
    internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

    public void AddField(string fieldName, string value)
    {
        Fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public void AddField(string fieldName, int i)
    {
        AddField(fieldName, i.ToString());
    }
}

// A request that does not hold up the frame: a coroutine that yields it goes on once the answer is in.
public class WWW
{
    private static readonly HttpClient Client = new HttpClient();
    private volatile bool _isDone;

    public WWW(string url)
    {
        Request(Client.GetAsync(url));
    }

    public WWW(string url, WWWForm form)
    {
        Request(Client.PostAsync(url, new FormUrlEncodedContent(form.Fields)));
    }

    public string text { get; private set; }

    public string error { get; private set; }

    /// <summary>
    /// Unity exposes isDone to the game; here only the coroutine runner reads it.
    /// </summary>
    internal bool isDone { get { return _isDone; } }

    private async void Request(Task<HttpResponseMessage> sending)
    {
        try
        {
            HttpResponseMessage response = await sending;
            text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
        catch (Exception e)
        {
            text = "";
            error = e.Message;
        }
        _isDone = true;
    }
}
