/*
 * Wraps one AudioSource, which Init adds to this GameObject, and keeps a cached copy of each
 * setting beside it. Every setter writes the cache and the source together, while every getter
 * reads only the cache. A value written straight to the source elsewhere, such as a volume fade,
 * is therefore not seen by the getters.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioChannel : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited Object.name, so Name() returns the label passed to Init, not
    /// the GameObject's name.
    /// </summary>
    private string name = string.Empty;
    private ChannelType type;
    private AudioSource source;
    private float volume = 1;
    private float pitch = 1;
    private bool loop;
    private bool mute;
    private int priority = 128;
    private float minDistance = 1;
    private float maxDistance = 500;

    private AudioRolloffMode rollOffMode = AudioRolloffMode.Linear;

    public void Init(string _name, ChannelType _type, float _volume = 1.0f, float _pitch = 1.0f, bool _loop = false, bool _mute = false, float _minDistance = 1, float _maxDistance = 500, int _priority = 128) 
    {
        this.name = _name;
        this.type = _type;
        this.volume = _volume;
        this.pitch = _pitch;
        this.loop = _loop;
        this.mute = _mute;
        this.priority = _priority;
        this.minDistance = _minDistance;
        this.maxDistance = _maxDistance;

        // Init must run before any setter or Source() call, because the source does not exist
        // until here; each call to Init adds another AudioSource.
        this.source = gameObject.AddComponent<AudioSource>();
        // Only the rolloff mode is copied onto the new source here; the other stored values are
        // copied to it only by their setters.
        this.source.rolloffMode = rollOffMode;
    }

    #region AudioSource Methods
    // Getters
    public string Name()
    {
        return name;
    }

    public ChannelType Type()
    {
        return type;
    }
    
    public AudioSource Source()
    {
        return this.source;
    }

    // Setters
    public void SetVolume(float _volume)
    {
        this.volume = _volume;
        this.source.volume = this.volume;
    }

    public float GetVolume()
    {
        return this.volume;
    }

    public void SetPitch(float _pitch)
    {
        this.pitch = _pitch;
        this.source.pitch = this.pitch;
    }

    public float GetPitch()
    {
        return this.pitch;
    }

    public void SetLoop(bool _loop)
    {
        this.loop = _loop;
        this.source.loop = this.loop;
    }

    public bool GetLoop()
    {
        return this.loop;
    }

    public void SetMute(bool _mute)
    {
        this.mute = _mute;
        this.source.mute = this.mute;
    }

    public bool GetMute()
    {
        return this.mute;
    }

    public void SetPriority(int _priority)
    {
        this.priority = _priority;
        this.source.priority = this.priority;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetMinDistance(float _minDistance)
    {
        this.minDistance = _minDistance;
        this.source.minDistance = this.minDistance;
    }

    public float GetMinDistance()
    {
        return this.minDistance;
    }

    public void SetMaxDistance(float _maxDistance)
    {
        this.maxDistance = _maxDistance;
        this.source.maxDistance = this.maxDistance;
    }

    public float GetMaxDistance()
    {
        return this.maxDistance;
    }
    #endregion
}
