/*
 * Plays sound effects and music through two static AudioSources shared by every caller, one for
 * effects and one for music. The instance is created on first access. Each Play method assigns a
 * clip and restarts its source, so a new effect cuts off the one still playing, and the same holds
 * for music.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
    private static AudioSource sound;

    public Sound() {
    }

    private static AudioSource music = null;
    private static Sound _instance;
    public static Sound Instance {
        get {
            if (_instance == null) {
                // First access instantiates the SoundSystem prefab from Resources and finds the
                // Music and SoundFX objects by name, so both must exist in the scene by then.
                GameObject sndobj = Instantiate(Resources.Load("SoundSystem")) as GameObject;
                sndobj.name = "SoundSystem";
                music = GameObject.Find("Music").GetComponent<AudioSource>();
                sound = GameObject.Find("SoundFX").GetComponent<AudioSource>();
                _instance = sndobj.GetComponent<Sound>();
            }
            return _instance;
        }
    }

    public void SoundStop() {
        sound.Stop();
    }
    public void MusicStop() {
        music.Stop();
    }

    public void PlaySound(AudioClip clip) {
        sound.clip = clip;
        sound.Play();
    }
    public void PlayMusic(AudioClip clip) {
        music.clip = clip;
        music.Play();
    }

    public void PlayBeep() {
        // Picks a random clip from the beep list, which must not be empty.
        int index = Random.Range(0, SoundSettings.Instance.beep.Length);
        sound.clip = SoundSettings.Instance.beep[index];
        sound.Play();
    }
    public void PlayClean() {
        int index = Random.Range(0, SoundSettings.Instance.clean.Length);
        sound.clip = SoundSettings.Instance.clean[index];
        sound.Play();
    }
    public void PlayDoubleQuick() {
        int index = Random.Range(0, SoundSettings.Instance.doublequick.Length);
        sound.clip = SoundSettings.Instance.doublequick[index];
        sound.Play();
    }
    public void PlayElevator() {
        int index = Random.Range(0, SoundSettings.Instance.elevator.Length);
        music.clip = SoundSettings.Instance.elevator[index];
        music.Play();
    }
    public void PlayFanfare() {
        int index = Random.Range(0, SoundSettings.Instance.win.Length);
        music.clip = SoundSettings.Instance.win[index];
        music.Play();
    }
}
