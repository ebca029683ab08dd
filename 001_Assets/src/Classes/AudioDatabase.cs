using UnityEngine;
using System;

// One named clip of an AudioData list (with its author, for the music player).
[Serializable]
public class AudioDatabase
{
    public string name;
    public AudioClip audioClip;
    public string authorName;
}
