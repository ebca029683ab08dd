/*
 * Manages child GameObjects that each hold one AudioChannel, and drives their AudioSources by
 * ChannelType. Every lookup rescans the children and takes the first channel of the requested
 * type, returning null when none matches, so calls on a missing type throw. Besides single-clip
 * playback, stop, pause, mute and volume, it runs a background playlist whose index, timer and
 * flags persist between calls. PlayAudios must be called once per frame for the playlist to
 * advance, and ResetStates returns it to the first-play state. Settings written here go straight
 * to the sources and leave the channels' cached values unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Holds the sources paused by PauseAudio, so ResumeAudio can call Play on exactly those and
    /// then empty the list.
    /// </summary>
    private List<AudioSource> playingChannels = new List<AudioSource>();
    private int index;
    private float timer;
    /// <summary>
    /// Length in seconds of the current playlist clip; the next track starts once the timer passes
    /// it.
    /// </summary>
    private float currentAudioClipLength;
    private bool playListEnded;
    private bool firstPlay = true;
    private bool isPause;

    #region Audio Channel Methods

    /**
     * Channel Control
     * 
     **/
    // Create a new channel
    public void CreateChannel(string _channel, ChannelType _type)
    {
        // create new gameobject objects to store in the audio manager
        GameObject newChannel = new GameObject(_channel);
        // Parenting places the channel under this object, so every GetComponentsInChildren lookup
        // here finds it.
        newChannel.transform.parent = this.gameObject.transform;
        newChannel.transform.position = this.gameObject.transform.position;

        // Attaches channel to the object
        AudioChannel channel = newChannel.AddComponent<AudioChannel>();
        channel.Init(_channel, _type, 1.0f, 1.0f, false, false, 1, 500, 128);
    }

    // Remove a channel
    public void RemoveChannel()
    {
        StopAudio();
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();

        // Destroy every channel's game object
        foreach (AudioChannel channel in channelData)
        {
            // Destroy takes effect at the end of the frame, so lookups made later in this same
            // frame still find these channels.
            Destroy(channel.gameObject);
        }

        // Playlist state is reset so the next PlayAudios call starts as a first play.
        ResetStates();
    }

    public void RemoveChannel(ChannelType _channel)
    {
        StopAudio(_channel);
        // A type with no channel throws in StopAudio before this line; only the first channel of
        // the type is destroyed.
        Destroy(GetChannel(_channel).gameObject);
    }

    // Clear All Channel
    private void ClearChannel()
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        if (channelData.Length == 0)
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        foreach (AudioChannel channel in channelData)
        {
            channel.Source().clip = null;
        }
    }

    // Clear Specific Channel
    private void ClearChannel(ChannelType _channel)
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();

        foreach (AudioChannel channel in channelData)
        {
            if (channel.Type() == _channel)
            {
                channel.Source().clip = null;
            }
        }
    }

    #endregion

    #region Play Audio Methods

    /**
     * Play Audio
     * 
     **/
    public void PlayAudio(ChannelType _channel)
    {
        GetSource(_channel).Play();
    }

    // Play Single Audio
    public void PlayAudio(ChannelType _channel, AudioClip _clip)
    {
        // These shorter overloads pass volume 1, distances 1 and 500 and priority 128, overwriting
        // what the source had, and place the source at this object's position.
        PlayAudio(_channel, _clip, false, this.gameObject.transform.position, 1, 1, 500, 128);
    }

    public void PlayAudio(ChannelType _channel, AudioClip _clip, bool _loop)
    {
        PlayAudio(_channel, _clip, _loop, this.gameObject.transform.position, 1, 1, 500, 128);
    }

    public void PlayAudio(ChannelType _channel, AudioClip _clip, bool _loop, Vector3 _position)
    {
        PlayAudio(_channel, _clip, _loop, _position, 1 ,1 , 500, 128);
    }

    // Return audio length
    public float PlayAudio(ChannelType _channel, AudioClip _clip, bool _loop, Vector3 _position, float _volume, float _minDistance, float _maxDistance, int _priority)
    {
        SetVolume(_channel, _volume);
        SetDistance(_channel, _minDistance, _maxDistance);
        SetPriority(_channel, _priority);

        // Settings are applied before Play so the clip starts with them; the position moves the
        // whole channel GameObject, which stays there for later plays.
        GetSource(_channel).loop = _loop;
        GetSource(_channel).clip = _clip;
        GetSource(_channel).transform.position = _position;
        GetSource(_channel).Play();
            
        // Returns the clip length in seconds, which AudioManager passes on to its callers; a null
        // clip throws here after Play has already run.
        return GetSource(_channel).clip.length;
    }

    /**
     * Play Audios
     * Play Multiple Audio in BGM Chnl
     * 
     **/
    public void PlayAudios(params string[] _audios)
    {
        PlayAudios(false, _audios);
    }

    public void PlayAudios(bool _random, params string[] _audios)
    {
        // unable to call if there's no BGM Channel
        if (!ContainName("BGM"))
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        // if not pause
        if (!isPause)
        {
            // if there's only 1 audio inside this list
            if (_audios.Length == 1)
            {
                // A single track loops on the source itself; with several tracks looping is off
                // and the timer below decides when to switch.
                GetSource(ChannelType.BACKGROUND).loop = true;
            }

            else
            {
                GetSource(ChannelType.BACKGROUND).loop = false;
            }

            if (firstPlay)
            {
                // Play Random Audio
                int _rng = Random.Range(0, _audios.Length * 100);
                _rng /= 100;

                PlayCurrentAudio(_audios[_rng]);
                playListEnded = false;
                firstPlay = false;
            }

            else
            {
                if (!playListEnded)
                {
                    // Time is counted only in frames that call this method, so it must be called
                    // every frame with the same list.
                    timer += Time.deltaTime;

                    // For example, a 120-second track at 60 frames per second switches after about
                    // 7200 calls.
                    if (timer > currentAudioClipLength)
                    {
                        if (!_random)
                        {
                            // if it's the last item ... Play first again
                            if (index + 1 == _audios.Length)
                            {
                                // Wraps after the last entry: with 3 tracks, the entry after index
                                // 2 is index 0.
                                index = 0;
                            }

                            else
                            {
                                index++;
                            }
                        }

                        else
                        {
                            // Play Random Audio
                            int _rng = Random.Range(0, _audios.Length * 100);
                            _rng /= 100;

                            // A random pick replaces the index only when it differs from the
                            // current one; when it matches, index keeps its value.
                            if (_rng == index)
                            {
                                Random.Range(0, _audios.Length - 1);
                            }

                            else
                            {
                                index = _rng;
                            }
                        }

                        PlayCurrentAudio(_audios[index]);
                    }
                }
            }
        }
    }

    /**
     * Private Function - PlayCurrentAudio
     * 
     * Load the next audio clip and set timer
     * 
     **/
    private void PlayCurrentAudio(string _audios)
    {
        // Clips load from a Resources folder named Audio; an unknown name yields null, and reading
        // its length below throws.
        AudioClip audioClip = Resources.Load<AudioClip>("Audio/" + _audios);
        GetSource(ChannelType.BACKGROUND).Stop();
        GetSource(ChannelType.BACKGROUND).clip = audioClip;
        currentAudioClipLength = audioClip.length;
        timer = 0;
        GetSource(ChannelType.BACKGROUND).Play();
    }

    #endregion

    #region Stop Audio Methods

    /**
     * Stop Audio
     * 
     * Stop all Audio
     * 
     **/
    public void StopAudio()
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        if (channelData.Length == 0)
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        foreach (AudioChannel channel in channelData)
        {
            // When a channel named BGM exists, each pass goes through StopAudios, which also
            // resets the playlist; otherwise each channel's source is stopped directly.
            if (ContainName("BGM"))
            {
                StopAudios();
            }

            else
            {
                channel.Source().Stop();
            }
        }


        // Every source then has its clip removed, so PlayAudio(ChannelType) has nothing to replay
        // until a new clip is set.
        ClearChannel();
    }

    // Stop audio for each specific channel
    public void StopAudio(ChannelType _channel)
    {
        GetSource(_channel).Stop();
        ClearChannel(_channel);
    }

    // Reset the playlist and stop the BGM channel
    public void StopAudios()
    {
        // State is reset before stopping, so the next PlayAudios call picks a new random first
        // track.
        ResetStates();
        StopAudio(ChannelType.BACKGROUND);
    }

    #endregion

    #region Pause / Resume Audio Methods

    // Pause Audio
    public void PauseAudio()
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        if (channelData.Length == 0)
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        // The flag is set even when nothing is playing; only sources that are playing are stored
        // for resume.
        isPause = true;
        foreach (AudioChannel channel in channelData)
        {
            if (channel.Source().isPlaying)
            {
                channel.Source().Pause();
                playingChannels.Add(channel.Source());
            }
        }
    }

    public void PauseAudio(ChannelType _channel)
    {
        isPause = true;

        GetSource(_channel).Pause();
        playingChannels.Add(GetSource(_channel));
    }

    // Resume Audio
    public void ResumeAudio()
    {
        // With no stored sources this does nothing, and isPause keeps its value.
        if(playingChannels.Count > 0)
        {
            isPause = false;
            foreach( AudioSource source in playingChannels)
            {
                source.Play();
            }
            // Emptying the list means a second ResumeAudio call does nothing.
            playingChannels.Clear();
        }
    }

    #endregion

    /**
     * Mute Audio
     * 
     * Mute all available audio channel
     * 
     **/
    public void MuteAudio(bool _mute)
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        if (channelData.Length == 0)
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        foreach (AudioChannel channel in channelData)
        {
            channel.Source().mute = _mute;
        }
    }

    /**
     * Mute Audio
     * 
     * Mute any specific audio channel
     * 
     **/
    public void MuteAudio(ChannelType _channel, bool _mute)
    {
        GetSource(_channel).mute = _mute;
    }

    public void SetVolume(float _volume)
    {
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        if (channelData.Length == 0)
        {
            Debug.LogError("No channels available. Please create a new one.");
            return;
        }

        // Set each channel's volume to the new one
        foreach (AudioChannel channel in channelData)
        {
            // Writes the sources only; AudioChannel.GetVolume still returns the old cached value,
            // and AudioManager passes that value back in on its next play.
            channel.Source().volume = _volume;
        }
    }

    public void SetVolume(ChannelType _channel, float _volume)
    {
        GetSource(_channel).volume = _volume;
    }

    public void SetDistance(ChannelType _channel, float _minDistance, float _maxDistance)
    {
        GetSource(_channel).minDistance = _minDistance;
        GetSource(_channel).maxDistance = _maxDistance;
    }

    public void SetPriority(ChannelType _channel, int _priority)
    {
        GetSource(_channel).priority = _priority;
    }

    #region Reset States Method

    // Reset back to default values after playing or stopping song
    private void ResetStates()
    {
        index = 0;
        timer = 0;
        currentAudioClipLength = 0;
        playListEnded = false;
        firstPlay = true;
        isPause = false;
    }

    #endregion

    #region Getters

    /// <summary>
    /// Compares channel names, not types, and returns false when there are no channels.
    /// </summary>
    private bool ContainName(string _channel)
    {
        bool success = false;
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        foreach (AudioChannel channel in channelData)
        {
            if (channel.Name() == _channel)
            {
                success = true;
                break;
            }
            else
            {
                success = false;
            }
        }

        return success;
    }

    public List<string> GetAudioChannel()
    {
        List<string> temp = new List<string>();
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        foreach (AudioChannel channel in channelData)
        {
            temp.Add(channel.Name());
        }

        return temp;
    }

    public AudioChannel GetChannel(ChannelType _channel)
    {
        AudioChannel temp = null;
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        foreach (AudioChannel channel in channelData)
        {
            if (channel.Type() == _channel)
            {
                temp = channel;
                break;
            }
        }

        return temp;
    }

    public AudioSource GetSource(ChannelType _channel)
    {
        AudioSource temp = null;
        AudioChannel[] channelData = this.gameObject.GetComponentsInChildren<AudioChannel>();
        foreach (AudioChannel channel in channelData)
        {
            if (channel.Type() == _channel)
            {
                temp = channel.Source();
                break;
            }
        }

        return temp;
    }

    public bool GetIsPlaying(ChannelType _channel)
    {
        // Throws when no channel of this type exists.
        return GetSource(_channel).isPlaying;
    }

    #endregion
}
