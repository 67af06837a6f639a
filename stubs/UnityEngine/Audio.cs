// Stand-in for the Unity engine's audio: a clip is played by printing its name.
using System;

namespace UnityEngine;

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip { get; set; }

    public bool playOnAwake { get; set; }

    public float volume { get; set; }

    public float pitch { get; set; }

    public bool loop { get; set; }

    public void Play()
    {
        Console.WriteLine("sound: " + clip.name);
    }

    public void Play(ulong delay)
    {
        Play();
    }

    public void Stop()
    {
    }
}
