/*
 * Plays background music and sound effects, and holds the sound, vibration and volume settings,
 * each saved to PlayerPrefs. Init restores the saved values, defaulting to on and full volume.
 * Audio plays from two AudioSources created on demand on one persistent GameObject: a looping one
 * for music and a one-shot one for effects. Turning sound off pauses the music; turning it on
 * resumes it, or starts the BGM clip if no music has played yet.
 */
using UnityEngine;

/// <summary>
/// 声音管理器
/// </summary>
public class SoundManager : SingleBase<SoundManager>
{
    private GameObject soundObj;

    /// <summary>
    /// Created on first use and kept across scene loads, so the AudioSources attached to it survive
    /// scene changes.
    /// </summary>
    private GameObject SoundObj
    {
        get
        {
            if (soundObj == null)
            {
                soundObj = new GameObject("SoundManager");
                UnityEngine.Object.DontDestroyOnLoad(soundObj);
            } 

            return soundObj;
        }
    }

    public event System.Action<bool> ActionOnSoundChanged;
    private bool isSound;
    public bool IsSound
    {
        get { return isSound; }
        set
        {
            isSound = value;
            if (musicSource != null)
            {
                //暂停播放音效
                if (isSound)
                {
                    musicSource.Play();
                }
                else
                {
                    musicSource.Pause();
                }
            }
            else
            {
                // With no music source yet, this tries to start BGM; PlaySound returns without
                // playing when sound is being turned off.
                PlaySound(SoundName.BGM, true);
            }

            PlayerPrefs.SetInt(PlayerPrefsKey.SoundKey, value ? 1 : 0);

            ActionOnSoundChanged?.Invoke(value);
        }
    }

    private bool isVibrate;
    public bool IsVibrate
    {
        get { return isVibrate; }
        set
        {
            isVibrate = value;
            PlayerPrefs.SetInt(PlayerPrefsKey.VibrateKey, value ? 1 : 0);
        }
    }

    private float volumMusic;
    public float VolumMusic
    {
        get { return volumMusic; }
        set
        {
            // Unlike VolumSound, changing the music volume raises no event.
            volumMusic = value;
            if (musicSource != null)
                musicSource.volume = volumMusic;
            PlayerPrefs.SetFloat("volumMusic", volumMusic);
        }
    }
    public event System.Action<float> ActionOnVolumeSoundChanged;
    private float volumSound;
    public float VolumSound
    {
        get { return volumSound; }
        set
        {
            volumSound = value;
            if (soundSource != null)
                soundSource.volume = volumSound;
            PlayerPrefs.SetFloat("volumSound", volumSound);
            ActionOnVolumeSoundChanged?.Invoke(value);
        }
    }

    private AudioSource soundSource;
    private AudioSource musicSource;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Assigns the fields, not the properties, so restoring settings starts no music, writes
        // nothing back and raises no events.
        isSound = PlayerPrefs.GetInt(PlayerPrefsKey.SoundKey, 1) == 1 ? true : false;
        isVibrate = PlayerPrefs.GetInt(PlayerPrefsKey.VibrateKey, 1) == 1 ? true : false;
        volumMusic = PlayerPrefs.GetFloat("volumMusic", 1);
        volumSound = PlayerPrefs.GetFloat("volumSound", 1);
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="soundName"></param>
    public void PlaySound(SoundName soundName, bool isBgm = false)
    {
        // The enum name is the clip's resource name; for example, SoundName.BGM loads "BGM".
        this.PlaySound(soundName.ToString(), isBgm);
    }

    /// <summary>
    /// Does nothing when sound is off, also if it was turned off while the clip loaded, or the clip
    /// loads as null. BGM and effects each get their own AudioSource on SoundObj.
    /// </summary>
    public async void PlaySound(string soundName, bool isBgm = false)
    {
        if (IsSound)
        {
            AudioClip audioClip = await ResourcesManager.GetAudioClip(soundName);
            if (audioClip == null || !IsSound)
                return;
            if (isBgm)
            {
                if (musicSource == null)
                {
                    musicSource = SoundObj.AddComponent<AudioSource>();
                    musicSource.volume = volumMusic;
                }

                // There is one music source, so a new BGM clip replaces the current one and loops.
                musicSource.clip = audioClip;
                musicSource.loop = true;
                musicSource.Play();
            }
            else
            {
                if (soundSource == null)
                {
                    soundSource = SoundObj.AddComponent<AudioSource>();
                    soundSource.volume = volumSound;
                }

                // PlayOneShot lets effects overlap on the one shared source, all at volumSound.
                soundSource.PlayOneShot(audioClip);
            }
        } 
    }

    /// <summary>
    /// 震动
    /// </summary>
    public void Vibrate()
    {
        // Does nothing when vibration is off.
        if (IsVibrate)
        {
            VibrateManager.Vibrate(100);
        }
    }
}
