/*
 * Holds named audio clips and plays any clip through the attached AudioSource, replacing whatever
 * it was playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Speaker : MonoBehaviour {
    public AudioClip storyScreen;
    public AudioClip startScreen;
    public AudioClip singleWalk;
    public AudioClip panicMode;
    public AudioClip levelClear;
    public AudioClip highscoreScreen;
    public AudioClip gameOver;
        
    void Start () {
    }
    
    /// <summary>
    /// delay goes to AudioSource.Play, which counts it in output samples, not seconds.
    /// </summary>
    public void PlaySound (AudioClip clip, float volume = 1, float pitch = 1, bool loop = false, ulong delay = 0) {
        audio.clip = clip;
        audio.playOnAwake = false;
        audio.volume = volume;
        audio.pitch = pitch;
        audio.loop = loop;
        audio.Play(delay);
    }
}
