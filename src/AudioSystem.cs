using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 声音系统 。 挂个这个类在进度
/// </summary>
public class AudioSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every static method goes through it, so an instance must exist before any
    /// sound plays. A later instance replaces it.
    /// </summary>
    public static AudioSystem single;
    private AudioSource bgmAudioSource;
    private Coroutine bgmCoroutine;

    [SerializeField]
    private float _audioVolume = 1;
    public float AudioVolume
    {
        get { return _audioVolume; }
        set 
        {
            // Child volumes already include the old master volume, so dividing by it recovers each
            // sound's own level. Example: a child at 0.4 under a master of 0.8 is at 0.5, so a new
            // master of 0.6 sets it to 0.3. Under a master of 0 no level is left, so each child comes
            // back at the new master volume.
            for (int i = 0; i < transform.childCount; i++)
            {
                AudioSource audioSource = transform.GetChild(i).GetComponent<AudioSource>();
                float audioChange = _audioVolume == 0 ? 1 : audioSource.volume / _audioVolume;
                audioSource.volume = audioChange * value;
            }
            _audioVolume = value;
        }
    }
    [SerializeField]
    private float _bgmVolume = 1;
    public float BGMVolume
    {
        get { return _bgmVolume; }
        set 
        {
            // Same rescaling for the music source: 0.5 under a BGM volume of 0.5 becomes 0.8 when
            // the BGM volume is set to 0.8, and from a BGM volume of 0 it comes back at the new one.
            float bgmChange = _bgmVolume == 0 ? 1 : bgmAudioSource.volume / _bgmVolume;
            bgmAudioSource.volume = bgmChange * value;
            _bgmVolume = value;
        }
    }

    //Audio
    [SerializeField]
    private AudioClip uiDialogShowAudioClip;
    [SerializeField]
    private AudioClip uiDialogHideAudioClip;
    [SerializeField]
    private AudioClip uiButtonEnterAudioClip;
    [SerializeField]
    private AudioClip uiButtonExitAudioClip;
    [SerializeField]
    private AudioClip uiButtonInAudioClip;
    [SerializeField]
    private AudioClip uiButtonErrorAudioClip;

    /// <summary>
    /// Children are checked in order. An inactive one is reused, and so is an active one that has
    /// stopped playing. A new child is added only when every child is playing, so the count grows
    /// to the peak number of overlapping sounds.
    /// </summary>
    private AudioSource FreeAudioSource
    {
        get 
        {
            //查找失活的
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                var audioSource = child.GetComponent<AudioSource>();
                if (!child.gameObject.activeSelf) 
                {                   
                    return audioSource;
                }
                else 
                {
                    if (!audioSource.isPlaying) 
                    {
                        return audioSource;
                    }
                }
            }

            //如果都没有获取，那就创建个
            GameObject obj = new GameObject("AudioSource");
            obj.transform.SetParent(transform, false);
            return obj.AddComponent<AudioSource>();            
        }
    }
    private void Awake()
    {
        // The object and its sound children survive scene loads.
        DontDestroyOnLoad(gameObject);
        single = this;
        // The music source sits on this object, not on a child, so the child loops never hand it
        // out and AudioVolume never rescales it.
        bgmAudioSource = gameObject.AddComponent<AudioSource>();
        bgmAudioSource.loop = true;
    }
    /// <summary>
    /// 播放单次声音 yield会卡住
    /// </summary>
    /// <param name="_clip"></param>
    /// <param name="_volume"></param>
    /// <returns></returns>
    public static AudioSource PlayAudio(AudioClip _clip, float _volume = 1)
    {
        AudioSource audioSource = single.FreeAudioSource;
        audioSource.clip = _clip;
        audioSource.volume = _volume * single.AudioVolume;
        audioSource.Play();
        return audioSource;
    }
    /// <summary>
    /// 播放音乐播放一段时间
    /// </summary>
    /// <param name="_clip"></param>
    /// <param name="_startTime"></param>
    /// <param name="_endTime"></param>
    /// <param name="_volume"></param>
    public static AudioSource PlayAudio(AudioClip _clip, float _startTime,float _endTime, float _volume = 1)
    {
        AudioSource audioSource = single.FreeAudioSource;
        audioSource.clip = _clip;
        audioSource.volume = _volume * single.AudioVolume;
        audioSource.time = _startTime;
        audioSource.Play();
        // The source stays active after it is stopped, and FreeAudioSource can reuse it once it is
        // no longer playing.
        single.StartCoroutine(single.ListenAudioPlayTime(audioSource, _endTime));
        return audioSource;
    }
    /// <summary>
    /// 播放音频 播放完执行结束
    /// </summary>
    /// <param name="_clip"></param>
    /// <param name="_finishCallBack"></param>
    /// <param name="_volume"></param>
    /// <returns></returns>
    public static AudioSource PlayAudio(AudioClip _clip, Action _finishCallBack , float _volume = 1)
    {
        AudioSource audioSource = single.FreeAudioSource;
        audioSource.clip = _clip;
        audioSource.volume = _volume * single.AudioVolume;
        audioSource.Play();
        single.StartCoroutine(WaitAudioFinish());
        return audioSource;

        IEnumerator WaitAudioFinish() 
        {
            // This waits the clip length in scaled time from the start. The callback still fires
            // if the source is stopped or reused before then.
            yield return new WaitForSeconds(_clip.length);
            _finishCallBack?.Invoke();
        }
    }
    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="_clip"></param>
    /// <returns></returns>
    public static void PlayBGM(AudioClip _clip, float _volume = 1) 
    {
        // When the same clip is requested again, it keeps playing from its current position and
        // its volume stays as it is.
        if (single.bgmAudioSource.clip == _clip) 
        {
            return;
        }
        // A running fade is stopped, so it does not overwrite the new music's volume.
        if (single.bgmCoroutine != null)
        {
            single.StopCoroutine(single.bgmCoroutine);
            single.bgmCoroutine = null;
        }
        single.bgmAudioSource.clip = _clip;
        single.bgmAudioSource.Play();
        single.bgmAudioSource.volume = _volume * single.BGMVolume;
    }
    public static void PlayBGMFadeIn(AudioClip _clip,float _time,float _volume = 1) 
    {
        if (single.bgmAudioSource.clip == _clip)
        {
            return;
        }
        single.bgmAudioSource.clip = _clip;
        single.bgmAudioSource.Play();
        // Only one fade runs at a time. A new fade cancels the running fade-in or fade-out so they
        // don't fight over the volume.
        if (single.bgmCoroutine != null) 
        {
            single.StopCoroutine(single.bgmCoroutine);
        }
        single.bgmCoroutine = single.StartCoroutine(single.BGMFadeInByCoroutine(_time, _volume));
    }
    /// <summary>
    /// 渐入
    /// </summary>
    /// <returns></returns>
    private IEnumerator BGMFadeInByCoroutine(float _time, float _volume = 1) 
    {
        float timer = 0;
        // The target is captured once. Any BGMVolume change during the fade is overwritten on the
        // next step.
        float maxVolume = _volume * BGMVolume;
        float progress;
        do
        {
            // Real time since the last frame, so the fade lasts _time at any frame rate.
            timer += Time.unscaledDeltaTime;
            progress = Mathf.InverseLerp(0, _time, timer); //进度
            float bgmVolume = Mathf.Lerp(0, maxVolume, progress); //差值
            bgmAudioSource.volume = bgmVolume;
            yield return null;
        } while (progress < 1);
        bgmCoroutine = null;
    }
    /// <summary>
    /// The clip is kept and keeps playing, only at volume 0 once the fade ends.
    /// </summary>
    public static void BGMFadeOut(float _time, float _volume = 1) 
    {
        if (single.bgmCoroutine != null)
        {
            single.StopCoroutine(single.bgmCoroutine);
        }
        single.bgmCoroutine = single.StartCoroutine(single.BGMFadeOutByCoroutine(_time, _volume));
    }
    private IEnumerator BGMFadeOutByCoroutine(float _time, float _volume = 1)
    {
        float timer = 0;
        // The fade starts from _volume * BGMVolume, not from the source's current volume.
        float maxVolume = _volume * BGMVolume;
        float progress;
        do
        {
            // Real time since the last frame, so the fade lasts _time at any frame rate.
            timer += Time.unscaledDeltaTime;
            progress = Mathf.InverseLerp(0, _time, timer); //进度
            float bgmVolume = Mathf.Lerp(maxVolume, 0, progress); //差值
            bgmAudioSource.volume = bgmVolume;
            yield return null;
        } while (progress < 1);
        bgmCoroutine = null;
    }
    /// <summary>
    /// 监听播放一段时间
    /// </summary>
    /// <param name="_audioSource"></param>
    /// <param name="_endTime"></param>
    /// <returns></returns>
    private IEnumerator ListenAudioPlayTime(AudioSource _audioSource, float _endTime) 
    {
        // Checked once per frame, so the stop lands up to a frame after _endTime. A clip that ends
        // first ends the wait, so the source's next sound is not stopped.
        while (_audioSource.isPlaying && _audioSource.time <= _endTime)
        {
            yield return null;
        }
        //结束
        _audioSource.Stop();
    }

    public static void FadeOut(AudioSource _audioSource, float _timer)
    {
        single.StartCoroutine(single.FadeOutInCoroutine(_audioSource, _timer));
    }
    private IEnumerator FadeOutInCoroutine(AudioSource _audioSource, float _timer)
    {
        // Fades from the source's current volume to 0 over _timer seconds of scaled time. The
        // source keeps playing silently.
        float startVolume = _audioSource.volume;
        float timer = 0;
        while (timer < _timer)
        {
            timer += Time.deltaTime;
            float progress = Mathf.InverseLerp(0, _timer, timer);
            float volume = Mathf.Lerp(startVolume, 0, progress);
            _audioSource.volume = volume;
            yield return null;
        }
    }
    public enum UIAudioEnum
    {
        DialogShow,
        DialogHide,
        ButtonEnter,
        ButtonExit,
        ButtonError,
        ButtonIn
    }
    /// <summary>
    /// All UI sounds play at half volume, which AudioVolume then scales further.
    /// </summary>
    public static void PlayUIAudio(UIAudioEnum _uiAudioEnum) 
    {
        switch (_uiAudioEnum)
        {
            case UIAudioEnum.DialogShow:
                PlayAudio(single.uiDialogShowAudioClip,0.5f);
                break;
            case UIAudioEnum.DialogHide:
                PlayAudio(single.uiDialogHideAudioClip, 0.5f);
                break;
            case UIAudioEnum.ButtonEnter:
                PlayAudio(single.uiButtonEnterAudioClip, 0.5f);
                break;
            case UIAudioEnum.ButtonExit:
                PlayAudio(single.uiButtonExitAudioClip, 0.5f);
                break;
            case UIAudioEnum.ButtonError:
                PlayAudio(single.uiButtonErrorAudioClip, 0.5f);
                break;
            case UIAudioEnum.ButtonIn:
                PlayAudio(single.uiButtonInAudioClip, 0.5f);
                break;
            default:
                break;
        }
    }
}
