using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the player's scene and plays it frame by frame, a tenth of a second each, with the
// highscore server stand-in hosted on a loopback port that the game's calls reach as their proxy.
public static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        HighscoreServer.Build(new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" }).StartAsync().Wait();
        Environment.SetEnvironmentVariable("HTTP_PROXY", url);
    }

    public static StateController Load(bool withGame)
    {
        Program.Load(withGame);
        return GameObject.Find("/Screens").GetComponent<StateController>();
    }

    public static void Seconds(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 10); frame++)
        {
            Engine.Frame(0.1f);
        }
    }

    public static void Press(KeyCode key, char character = '\0')
    {
        Input.Press(key, character);
        Engine.Frame(0.1f);
    }

    // Plays on, waiting for the answers of the server, until the condition holds.
    public static void Until(Func<bool> condition)
    {
        for (int frame = 0; frame < 500 && !condition(); frame++)
        {
            Thread.Sleep(10);
            Engine.Frame(0.1f);
        }
        Assert.True(condition());
    }

    public static State[] States(MonoBehaviour owner)
    {
        return owner.GetComponentsInChildren<State>(true);
    }
}
