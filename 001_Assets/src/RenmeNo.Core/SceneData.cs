/*
 * Holds a list of SceneDatabase entries as a ScriptableObject asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneData : ScriptableObject
{
	public List<SceneDatabase> sceneDatabase = new List<SceneDatabase>();
}
