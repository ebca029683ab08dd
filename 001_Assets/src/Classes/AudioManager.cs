/*
 * Builds one persistent audio object on first request, holding the AudioController, an
 * AudioListener and the standard channels. It exposes play, stop, pause, setter and fade calls on
 * top of them. Clips come from AudioData assets loaded from Resources and are found by entry name;
 * a name-to-ChannelType map decides which channel an untyped play call uses, and typed play calls
 * record their name in that map. All this state is static and shared by the one instance. Plays
 * pass the channel's cached loop, volume, distance and priority, so a volume left at zero by a
 * fade returns on the next play.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by GetInstance before the channels are built, so a call back into GetInstance during
    /// setup returns this object instead of creating a second one.
    /// </summary>
    public static AudioManager instance = null;
    public static AudioController audioController;

    /// <summary>
    /// Maps clip names to the channel they play on; filled by InitAudio and the typed PlayAudio
    /// overloads, and read by the untyped ones.
    /// </summary>
    private static Dictionary<string, ChannelType> audioList;
    private static AudioData[] audioDataList;

    public static AudioManager GetInstance()
    {
        if (instance == null)
        {
            // The new object carries the manager, a listener and the controller, and
            // DontDestroyOnLoad below keeps it across scene loads.
            GameObject audioManager = new GameObject("~AudioManager");
            audioManager.AddComponent<AudioManager>();

            instance = audioManager.GetComponent<AudioManager>();
            audioManager.AddComponent<AudioListener>();
            audioController = audioManager.AddComponent<AudioController>();

            audioList = new Dictionary<string, ChannelType>();
            // Loads every AudioData asset under Resources/Data/Audio once; later plays search only
            // this array.
            audioDataList = Resources.LoadAll<AudioData>("Data/Audio/");

            // InitChannel relies on audioController and the static fields set just above, so it
            // must come after them.
            instance.InitChannel();
            DontDestroyOnLoad(audioManager);
        }

        return instance;
    }

    public void GetAudioList()
    {
        foreach (string key in audioList.Keys)
        {
        }
    }

    #region Private Methods
    private void InitChannel()
    {
        // Eleven channels are created, one per ChannelType; lookups by type return the first
        // match, so each type is created only once.
        audioController.CreateChannel("BGM", ChannelType.BACKGROUND);
        audioController.CreateChannel("MusicPlayerBGM", ChannelType.MUSICPLAYER);
        audioController.CreateChannel("SoundFX_1", ChannelType.EFFECTS1);
        audioController.CreateChannel("SoundFX_2", ChannelType.EFFECTS2);
        audioController.CreateChannel("SoundFX_3", ChannelType.EFFECTS3);
        audioController.CreateChannel("Enviroment_1", ChannelType.ENVIRONMENT_1);        
        audioController.CreateChannel("Enviroment_2", ChannelType.ENVIRONMENT_2);        
        audioController.CreateChannel("Enviroment_BG", ChannelType.ENVIRONMENT_BG);
        audioController.CreateChannel("Enviroment_SUPERSHOT", ChannelType.ENVIRONMENT_SUPERSHOT);
        audioController.CreateChannel("Dialougue", ChannelType.DIALOUGUE);
        audioController.CreateChannel("UI", ChannelType.UI);

        // Runs once all eleven channels exist.
        SettingManager.Instance.InitVolumeSetting();
    }

    private void AddAudio(string _name, ChannelType _type)
    {
        // Adding a known name again moves it to the new channel instead of throwing.
        if (!audioList.ContainsKey(_name))
        {
            audioList.Add(_name, _type);
        }

        else
        {
            audioList[_name] = _type;
        }
    }

    private void RemoveAudio(string _name)
    {
        // Removing an unknown name does nothing.
        audioList.Remove(_name);
    }

    public AudioData GetAudioDataByName(string _name)
    {
        foreach (AudioData data in audioDataList)
        {
            // Compares against the asset's own name and returns the first match, or null when none
            // matches.
            if (data.name == _name)
            {
                return data;
            }
        }

        return null;
    }
    #endregion

    #region Public Methods
    public void InitAudio(ChannelType _type, params string[] _audios)
    {
        foreach (string _audio in _audios)
        {
            // Registers each name for the untyped PlayAudio overloads; calling again with another
            // type moves the names to that type.
            AddAudio(_audio, _type);
        }
    }
    #endregion

    #region Play Methods
    // Local Path: name inside Audio List
    public float PlayAudio(params string[] _names)
    {
        // Zero is returned when no entry matches any name.
        float _returnPlayAudioLength = 0;
        foreach (AudioData _data in audioDataList)
        {
            // Every entry of every asset is checked against every name, and each match plays.
            // Matches on the same channel replace each other, and the length returned is that of
            // the last match in database order: if "A" and "B" both map to EFFECTS1, only the
            // later entry keeps playing.
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        // A name missing from audioList throws KeyNotFoundException here, so
                        // untyped calls need InitAudio or a typed play first.
                        AudioChannel chnl = audioController.GetChannel(audioList[_name]);

                        // These overloads play at position zero and pass the channel's cached
                        // settings back to the source.
                        _returnPlayAudioLength = audioController.PlayAudio(    audioList[_name], 
                                                                     _audioData.audioClip, 
                                                                     chnl.GetLoop(), 
                                                                     Vector3.zero,
                                                                     chnl.GetVolume(),
                                                                     chnl.GetMinDistance(),
                                                                     chnl.GetMaxDistance(),
                                                                     chnl.GetPriority());
                    }
                }
            }
        }
        return _returnPlayAudioLength;
    }

    // Local With Specific Volume Value
    public float PlayAudio(float _volume, params string[] _names)
    {
        float _returnPlayAudioLength = 0;
        foreach (AudioData _data in audioDataList)
        {
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        AudioChannel chnl = audioController.GetChannel(audioList[_name]);

                        _returnPlayAudioLength = audioController.PlayAudio(    audioList[_name], 
                                                                     _audioData.audioClip, 
                                                                     chnl.GetLoop(), 
                                                                     Vector3.zero,
                                                                     _volume,
                                                                     chnl.GetMinDistance(),
                                                                     chnl.GetMaxDistance(),
                                                                     chnl.GetPriority());

                        // Storing the volume in the channel keeps later plays on that channel at
                        // this level.
                        SetVolume(_volume, audioList[_name]);
                    }
                }
            }
        }
        return _returnPlayAudioLength;
    }

    // Local With Specific Position
    public float PlayAudio(Vector3 _position, params string[] _names)
    {
        float _returnPlayAudioLength = 0;
        foreach (AudioData _data in audioDataList)
        {
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        AudioChannel chnl = audioController.GetChannel(audioList[_name]);

                        _returnPlayAudioLength = audioController.PlayAudio(    audioList[_name], 
                                                                     _audioData.audioClip, 
                                                                     chnl.GetLoop(), 
                                                                     _position,
                                                                     chnl.GetVolume(),
                                                                     chnl.GetMinDistance(),
                                                                     chnl.GetMaxDistance(),
                                                                     chnl.GetPriority());
                    }
                }
            }
        }
        return _returnPlayAudioLength;
    }

    // Online/Local Path: with Channel Type and Name of Audio as inputs
    public float PlayAudio(ChannelType _type, params string[] _names)
    {
        float _returnPlayAudioLength = 0;

        foreach (AudioData _data in audioDataList)
        {
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        // The given type overrides any earlier mapping, and AddAudio below records
                        // it for later untyped calls.
                        AudioChannel chnl = audioController.GetChannel(_type);
                        _returnPlayAudioLength = audioController.PlayAudio(     _type,
                                                                      _audioData.audioClip,
                                                                      chnl.GetLoop(),
                                                                      Vector3.zero,
                                                                      chnl.GetVolume(),
                                                                      chnl.GetMinDistance(),
                                                                      chnl.GetMaxDistance(),
                                                                      chnl.GetPriority());

                        AddAudio(_name, _type);
                    }
                }
            }
        }

        return _returnPlayAudioLength;
    }

    // Local Path: with Volume Control
    public float PlayAudio(ChannelType _type, float _volume, params string[] _names)
    {
        float _returnPlayAudioLength = 0;

        foreach (AudioData _data in audioDataList)
        {
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        AudioChannel chnl = audioController.GetChannel(_type);
                        _returnPlayAudioLength = audioController.PlayAudio(     _type,
                                                                      _audioData.audioClip,
                                                                      chnl.GetLoop(),
                                                                      Vector3.zero,
                                                                      _volume,
                                                                      chnl.GetMinDistance(),
                                                                      chnl.GetMaxDistance(),
                                                                      chnl.GetPriority());

                        // Caches the requested volume in the channel, then records the name under
                        // this type.
                        SetVolume(_volume, _type);
                        AddAudio(_name, _type);
                    }
                }
            }
        }

        return _returnPlayAudioLength;
    }

    // Online Path: with Positioning
    public float PlayAudio(ChannelType _type, Vector3 _position, params string[] _names)
    {
        float _returnPlayAudioLength = 0;

        foreach (AudioData _data in audioDataList)
        {
            foreach (AudioDatabase _audioData in _data.audioDatabase)
            {
                foreach (string _name in _names)
                {
                    if (_audioData.name == _name)
                    {
                        AudioChannel chnl = audioController.GetChannel(_type);
                        _returnPlayAudioLength = audioController.PlayAudio(     _type,
                                                                       _audioData.audioClip,
                                                                       chnl.GetLoop(),
                                                                       _position,
                                                                       chnl.GetVolume(),
                                                                       chnl.GetMinDistance(),
                                                                       chnl.GetMaxDistance(),
                                                                       chnl.GetPriority());
                        AddAudio(_name, _type);
                    }
                }
            }
        }

        return _returnPlayAudioLength;
    }
    #endregion

    #region Audio Control Methods
    public void StopAudio()
    {
        audioController.StopAudio();
    }

    public void StopAudio(ChannelType _type)
    {
        audioController.StopAudio(_type);
    }

    public void PauseAudio()
    {
        audioController.PauseAudio();
    }

    public void PauseAudio(ChannelType _channel)
    {
        audioController.PauseAudio(_channel);
    }

    public void ResumeAudio()
    {
        audioController.ResumeAudio();
    }
    #endregion

    #region Setters
    public void SetVolume(float _volume, params ChannelType[] _channels)
    {
        foreach (ChannelType type in _channels)
        {
            // Goes through the channel setter so the cached and live values match; a type with no
            // channel throws.
            audioController.GetChannel(type).SetVolume(_volume);
        }
    }

    public void SetLoop(bool _loop, params ChannelType[] _channels)
    {
        foreach (ChannelType type in _channels)
        {
            audioController.GetChannel(type).SetLoop(_loop);
        }
    }

    public void SetMute(bool _mute, params ChannelType[] _channels)
    {
        foreach (ChannelType type in _channels)
        {
            audioController.GetChannel(type).SetMute(_mute);
        }
    }

    public void SetDistance(float _minDistance, float _maxDistance, params ChannelType[] _channels)
    {
        foreach (ChannelType type in _channels)
        {
            audioController.GetChannel(type).SetMinDistance(_minDistance);
            audioController.GetChannel(type).SetMaxDistance(_maxDistance);
        }
    }

    public void SetPriority(int _priority, params ChannelType[] _channels)
    {
        foreach (ChannelType type in _channels)
        {
            audioController.GetChannel(type).SetPriority(_priority);
        }
    }
    #endregion Setters

    #region Getters
    public bool GetBGMIsPlaying()
    {
        // Reports whether the first BACKGROUND channel's source is playing.
        return audioController.GetIsPlaying(ChannelType.BACKGROUND);
    }
    #endregion Getters

    #region Fade In / Out Function
    public void FadeIn(float _duration, ChannelType _channel)
    {
        // Tweens from 0 up to the channel's cached volume over _duration seconds, handing the
        // channel to the callback as the tween's update parameter.
        LeanTween.value(gameObject, FadeInCallBack, 0.0f, audioController.GetChannel(_channel).GetVolume(), _duration).setOnUpdateParam(_channel);
    }

    void FadeInCallBack(float _audio, object _channel)
    {
        // The enum arrives boxed as object and is read back through an int cast.
        ChannelType type = (ChannelType)(int)_channel;
        // Only the source volume changes, so the cached channel volume remains the fade's target.
        audioController.GetSource(type).volume = _audio;
    }

    public void FadeOut(float _duration, ChannelType _channel)
    {
        // Starts from the cached volume, not the source's current one: a channel cached at 0.8
        // goes from 0.8 to 0 over the seven seconds that AudienceShoutLose passes.
        LeanTween.value(gameObject, FadeOutCallBack, audioController.GetChannel(_channel).GetVolume(), 0.0f, _duration).setOnUpdateParam(_channel);
    }

    void FadeOutCallBack(float _audio, object _channel)
    {
        ChannelType type = (ChannelType)(int)_channel;
        // The cached volume is left in place, so the next play through this manager comes back at
        // that volume.
        audioController.GetSource(type).volume = _audio;
    }
    #endregion Fade In / Out Function
}
