/*
 * Asset holding named clip entries that AudioManager searches by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioData : ScriptableObject
{
    public List<AudioDatabase> audioDatabase = new List<AudioDatabase>();
}
