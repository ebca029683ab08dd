using UnityEngine;

// Switches the scene's baked lighting: loads a stadium's lightmaps and light probes and applies them.
public class LightmapLoader : MonoBehaviour
{
	public int lightmapCount = 1;

	private ResourceLoader assetLoader;

	public void Init(string _lightmapName, string _lightProbesName)
	{
		if (assetLoader == null)
		{
			assetLoader = new ResourceLoader();
		}
		LightmapSettings.lightmaps = assetLoader.LoadLightmap(_lightmapName, lightmapCount);
		LightmapSettings.lightProbes = assetLoader.LoadLightProbes(_lightProbesName);
		Debug.Log("LightmapLoader: " + _lightmapName + " / " + _lightProbesName);
	}
}
