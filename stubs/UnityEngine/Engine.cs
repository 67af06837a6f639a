// Stand-in for the Unity engine's frame loop: the life cycle of the components, coroutines, time,
// input, the immediate-mode GUI (printed when it changes) and the log.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

// What the player and the tests call to drive the engine.
public static class Engine
{
    internal static double Time;
    internal static int FrameCount;

    // Builds a scene in place of the last one, then wakes and starts its components.
    public static void Load(Action buildScene)
    {
        Transform.Roots.Clear();
        Coroutine.Running.Clear();
        buildScene();
        List<MonoBehaviour> behaviours = Behaviours(true);
        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.SendMessage("Awake");
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.SendMessage("Start");
        }
    }

    // One frame, the given seconds after the last one.
    public static void Frame(float seconds)
    {
        Time += seconds;
        FrameCount++;
        foreach (MonoBehaviour behaviour in Behaviours(false))
        {
            behaviour.SendMessage("Update");
        }
        Coroutine.RunAll();
        foreach (MonoBehaviour behaviour in Behaviours(false))
        {
            behaviour.SendMessage("OnGUI");
        }
        GUI.EndFrame();
        Input.EndFrame();
    }

    private static List<MonoBehaviour> Behaviours(bool includeInactive)
    {
        List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        foreach (Transform root in Transform.Roots.ToArray())
        {
            behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(includeInactive));
        }
        return behaviours;
    }
}

public sealed class Coroutine
{
    internal static readonly List<Coroutine> Running = new List<Coroutine>();
    private readonly MonoBehaviour _owner;
    private readonly IEnumerator _routine;
    private readonly string _methodName;
    private int _frame;
    private double _resumeAt;
    private bool _stopped;

    private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        _owner = owner;
        _routine = routine;
        _methodName = methodName;
    }

    // Runs at once up to the first yield.
    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        Coroutine coroutine = new Coroutine(owner, routine, methodName);
        Running.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    internal static void Stop(MonoBehaviour owner, string methodName)
    {
        foreach (Coroutine coroutine in Running)
        {
            if (coroutine._owner == owner && (methodName == null || coroutine._methodName == methodName))
                coroutine._stopped = true;
        }
        Running.RemoveAll(c => c._stopped);
    }

    // Goes on with those that were running at the start of the frame and whose wait is over.
    internal static void RunAll()
    {
        foreach (Coroutine coroutine in Running.ToArray())
        {
            if (!coroutine._stopped && coroutine.IsReady)
                coroutine.Step();
        }
    }

    private bool IsReady
    {
        get
        {
            WWW www = _routine.Current as WWW;
            if (www != null)
                return www.isDone;
            if (_routine.Current is WaitForSeconds)
                return Engine.Time >= _resumeAt;
            return Engine.FrameCount > _frame;
        }
    }

    private void Step()
    {
        if (!_routine.MoveNext())
        {
            _stopped = true;
            Running.Remove(this);
            return;
        }
        _frame = Engine.FrameCount;
        WaitForSeconds wait = _routine.Current as WaitForSeconds;
        if (wait != null)
            _resumeAt = Engine.Time + wait.Seconds;
    }
}

public sealed class WaitForSeconds
{
    internal readonly float Seconds;

    public WaitForSeconds(float seconds)
    {
        Seconds = seconds;
    }
}

// Numbered as the terminal's keys, so that the player hands them on as they come.
public enum KeyCode
{
    None = 0,
    Space = ConsoleKey.Spacebar,
    Escape = ConsoleKey.Escape,
    Delete = ConsoleKey.Delete,
    LeftArrow = ConsoleKey.LeftArrow,
    UpArrow = ConsoleKey.UpArrow,
    RightArrow = ConsoleKey.RightArrow,
    DownArrow = ConsoleKey.DownArrow,
    A = ConsoleKey.A,
    B = ConsoleKey.B
}

public static class Input
{
    private static readonly List<KeyCode> _keysDown = new List<KeyCode>();

    public static string inputString { get; private set; } = "";

    public static bool GetKeyDown(KeyCode key)
    {
        return _keysDown.Contains(key);
    }

    // What the player and the tests call: a key pressed for the next frame, and the character it types.
    public static void Press(KeyCode key, char character)
    {
        _keysDown.Add(key);
        if (!char.IsControl(character))
            inputString += character;
    }

    internal static void EndFrame()
    {
        _keysDown.Clear();
        inputString = "";
    }
}

public static class GUI
{
    private static readonly List<string> _texts = new List<string>();
    private static string _lastFrame = "";

    public static void Box(Rect position, string text)
    {
        Draw(text);
    }

    public static void Label(Rect position, string text, GUIStyle style)
    {
        Draw(text);
    }

    private static void Draw(string text)
    {
        if (text != "")
            _texts.Add(text);
    }

    // Prints the texts drawn in this frame when they differ from the last frame's.
    internal static void EndFrame()
    {
        string frame = string.Join(Environment.NewLine, _texts);
        _texts.Clear();
        if (frame != _lastFrame)
            Console.WriteLine("-- screen --" + Environment.NewLine + frame);
        _lastFrame = frame;
    }
}

public class GUIStyle
{
    public int fontSize { get; set; }
}

public static class Screen
{
    public static int width { get { return 640; } }

    public static int height { get { return 480; } }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}
