/*
 * Sets up a looping background-music AudioSource at half volume and applies the saved bgm and
 * effect flags from SaveManager. isEffect is the shared effect-sound switch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// constol sound of game!!
/// without vox, just bgm && effect
/// </summary>
public class SoundManager : Singleton<SoundManager>
{

    AudioSource aSources;
    AudioClip bgm;
    Dictionary<string, AudioClip> effectList;

    protected SoundManager() { }

    public static bool isEffect = false;

    public void SetSoundResources()
    {
        // The source is added only once, so later calls just re-read the saved flags.
        if (bgm == null)
        {
            bgm = Resources.Load("Sound/bg") as AudioClip;

            gameObject.AddComponent<AudioSource>();
            aSources = this.GetComponent<AudioSource>();
            aSources.volume = 0.5f;
            aSources.loop = true;
            aSources.audio.clip = bgm;
        }

        // Only the exact string "true" starts the music; any other value leaves the current play
        // state as it is.
        if (SaveManager.GetBgmStatus().Equals("true"))
        {
            aSources.Play();
        }

        if (SaveManager.GetEffectStatus().Equals("true"))
        {
            isEffect = true;
        }
        else
        {
            isEffect = false;
        }
    }

    /// <summary>
    /// Toggles playback without saving the new state. SetSoundResources must have run first.
    /// </summary>
    public void SetBgm() 
    {
        if (aSources.isPlaying)
        {
            aSources.Stop();
        }
        else
        {
            aSources.Play();
        }
    }

}
