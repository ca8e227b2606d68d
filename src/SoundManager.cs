/*
 * Plays background music and sound effects, loading each clip from Resources by number. One BGM
 * source loops the current track, a pool of five SE sources plays one-shot effects, and a separate
 * looping source plays one repeated effect that the all-SE calls leave alone. SEStat tracks each
 * pooled source so that ResumeSE restarts only what PauseSE paused, and Update moves finished
 * sources from Play to End. Start creates the sources, so the play methods need Start to have run
 * and BGMSource to be assigned.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{

    public AudioSource BGMSource = null;
    /// <summary>
    /// With five slots, at most five one-shot effects can play at once.
    /// </summary>
    private AudioSource[] SESources = new AudioSource[5];
    private AudioSource LoopSESources = null;
    public int nowBGMID = -1;

    // Numbers of the sound files ("Sound/shootup_bgm" + id, "Sound/shootup_se" + id); 0 and 1 are
    // the menu and battle BGM that ShootUpMainMenu and ShootUpManager start.
    public enum BGM
    {
        RESULT = 2,
    }

    public static class BGM_KIND
    {
        public const int TITLE = 3;
    }

    public enum SE
    {
        EXP_UP = 8,
    }

    /// <summary>
    /// Holds the state of each pooled SE source, at the same index as in SESources.
    /// </summary>
    private eStat[] SEStat = new eStat[5];
    private enum eStat
    {
        None = 0,
        Play,
        Pause,
        End
    }

    // Use this for initialization
    void Start()
    {
        BGMSource.volume = 0.35f;

        for (int i = 0; i < SESources.Length; i++)
        {
            SESources[i] = gameObject.AddComponent<AudioSource>();
            SESources[i].loop = false;
            SESources[i].volume = 0.5f;

            SEStat[i] = eStat.None;
        }

        LoopSESources = gameObject.AddComponent<AudioSource>();
        LoopSESources.volume = 0.5f;

        // Keeps the manager and its audio sources alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        for (int i = 0; i < SESources.Length; i++)
        {
            AudioSource source = SESources[i];

            if (source == null)
            {
                SEStat[i] = eStat.None;
            }
            else if (SEStat[i] == eStat.Play && !source.isPlaying)
            {
                SEStat[i] = eStat.End;
            }
        }

    }

    public void startBGM(int id)
    {
        // Asking for the track that is already playing does nothing, so the track does not
        // restart.
        if (nowBGMID != id)
        {
            BGMSource.clip = Resources.Load<AudioClip>("Sound/shootup_bgm" + id);
            BGMSource.loop = true;
            BGMSource.Play();
            nowBGMID = id;
        }
    }
    public void startSE(int id)
    {
        for (int i = 0; i < SESources.Length; i++)
        {
            AudioSource source = SESources[i];

            // The first idle source is used. When all five are busy, the effect is not played.
            if (source != null && !source.isPlaying)
            {
                source.clip = Resources.Load<AudioClip>("Sound/shootup_se" + id);
                source.loop = false;
                SEStat[i] = eStat.Play;
                source.Play();
                break;
            }
        }
    }
    //全て
    public void PauseSE()
    {
        for (int i = 0; i < SESources.Length; i++)
        {
            AudioSource source = SESources[i];

            if (source != null && source.isPlaying)
            {
                source.Pause();
                SEStat[i] = eStat.Pause;
            }
        }
    }
    //全て
    public void ResumeSE()
    {
        for (int i = 0; i < SESources.Length; i++)
        {
            AudioSource source = SESources[i];
            if (source == null)
            {
                continue;
            }
            if (source.isPlaying)
            {
                continue;
            }

            // Pooled sources are always set to not loop, so only sources that PauseSE marked Pause
            // restart here. Sources that stopped or ended stay silent.
            if (!source.loop && SEStat[i] != eStat.Pause)
            {
                continue;
            }

            source.Play();
            SEStat[i] = eStat.Play;
        }
    }
    //全て
    public void StopAllSE()
    {
        for (int i = 0; i < SESources.Length; i++)
        {
            AudioSource source = SESources[i];

            if (source != null && source.isPlaying)
            {
                source.Stop();
                SEStat[i] = eStat.End;
            }
        }
    }
    //ループ
    public void StartLoopSE(int id)
    {
        // A new loop stops the current one first, so only one looping effect plays at a time.
        if (LoopSESources != null)
        {
            if (LoopSESources.isPlaying)
            {
                LoopSESources.Stop();
            }
            LoopSESources.clip = Resources.Load<AudioClip>("Sound/shootup_se" + id);
            LoopSESources.loop = true;
            LoopSESources.Play();
        }
    }
    //ループ StopAllSEなどをしてもループし続ける
    public void StopLoopSE(int id)
    {
        if (LoopSESources != null && LoopSESources.isPlaying)
        {
            LoopSESources.Stop();
        }
    }
    //ループ
    public void PauseLoopSE(int id)
    {
        if (LoopSESources != null && LoopSESources.isPlaying)
        {
            LoopSESources.Pause();
        }
    }
    //ループ
    public void ResumeLoopSE(int id)
    {
        if (LoopSESources != null && !LoopSESources.isPlaying)
        {
            LoopSESources.Play();
        }
    }

    public void OnClose()
    {
    }
}
