/*
 * One displayable frame made of its own GameObject, sprite objects switched with it, optional
 * special sprites and an optional sound. Awake deactivates everything; Visible then switches the
 * object and sprites, plays the sound on show unless MuteSounds is set, and stops it on hide.
 * Visible only ever switches special sprites off; FlashFirstSpecialCoroutine is what turns the
 * first one back on.
 */
using UnityEngine;
using System.Collections;

public class State : MonoBehaviour
{
    public GameObject[] Sprites;

    public GameObject[] SpecialSprites;

    public AudioSource Sound;

    private bool _visible;

    public bool MuteSounds { get; set; }

    public bool Visible
    {
        get { return _visible; }
        set
        {
            // The equality guard makes a repeated assignment do nothing, so the sound doesn't
            // restart.
            if (value != _visible)
            {
                _visible = value;
                gameObject.active = _visible;
                foreach (var sprite in Sprites)
                {
                    sprite.SetActiveRecursively(_visible);
                }
                //only turn off special sprites
                if (!_visible)
                {
                    foreach (var specialSprite in SpecialSprites)
                    {
                        specialSprite.SetActiveRecursively(_visible);
                    }
                }
                if (Sound != null)
                {
                    if (_visible && !MuteSounds)
                        Sound.Play();
                    else
                        Sound.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Awake hides everything while _visible starts false, so setting Visible to true is the first
    /// change that takes effect.
    /// </summary>
    private void Awake()
    {
        gameObject.active = false;
        foreach (var sprite in Sprites)
        {
            sprite.SetActiveRecursively(false);            
        }
        foreach (var sprite in SpecialSprites)
        {
            sprite.SetActiveRecursively(false);
        }
    }

    public IEnumerator FlashAllCoroutine()
    {
        // Five off/on cycles of 0.1 s each way, about one second in all, ending with the sprites
        // on.
        for (int i = 0; i < 5; i++)
        {
            foreach (var sprite in Sprites)
            {
                sprite.SetActiveRecursively(false);
            }
            yield return new WaitForSeconds(0.1f);
            foreach (var sprite in Sprites)
            {
                sprite.SetActiveRecursively(true);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Same timing applied to the first special sprite alone. It needs at least one entry in
    /// SpecialSprites and leaves that sprite on.
    /// </summary>
    public IEnumerator FlashFirstSpecialCoroutine()
    {
        for (int i = 0; i < 5; i++)
        {
            SpecialSprites[0].SetActiveRecursively(false);
            yield return new WaitForSeconds(0.1f);
            SpecialSprites[0].SetActiveRecursively(true);
            yield return new WaitForSeconds(0.1f);
        }
    }

}
