/*
 * Plays music and event sounds through two AudioSources. The first carries the music, and the
 * danger and normal calls swap its clip and restart it. The second plays event clips as one-shots.
 * Awake stores the instance for static access.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioSource _Music;
    public AudioSource _Sounds;
    public AudioClip _NormalMusic;
    public AudioClip _DangerMusic;
    // Each clip is named after the event that plays it.
    public AudioClip[] _EventClips;

    void Awake()
    {
        instance = this;
    }

    public void PlayMusic()
    {
        _Music.Play();
    }

    public void PauseMusic()
    {
        _Music.Pause();
    }

    public void PlayDangerMusic()
    {
        _Music.clip = _DangerMusic;
        _Music.Play();
    }

    public void PlayNormalMusic()
    {
        _Music.clip = _NormalMusic;
        _Music.Play();
    }

    public void OccuredEvent(string eventName)
    {
        // Every clip whose name equals the event plays, so an unknown name plays nothing.
        foreach (AudioClip clip in _EventClips)
            if (clip.name == eventName)
                _Sounds.PlayOneShot(clip);
    }
}
