/*
 * Holds the audio clips for each sound effect as arrays, loaded from the Resources asset
 * "SoundSettings" on first use and cached.
 */
using UnityEngine;

public class SoundSettings: ScriptableObject {

    public AudioClip[] beep;
    public AudioClip[] clean;
    public AudioClip[] doublequick;
    public AudioClip[] elevator;
    public AudioClip[] win;

    private static SoundSettings _instance = null;
    public static SoundSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (SoundSettings)Resources.Load("SoundSettings");
            }
            return _instance;
        }
    }
}
