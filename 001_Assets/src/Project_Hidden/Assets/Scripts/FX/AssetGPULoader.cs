using UnityEngine;
using System.Collections.Generic;

// Warms up effects before the match: each effect copy is put in front of a small render camera so
// that it is drawn (and its textures and shaders sent to the GPU) once; then the camera is switched
// off and the copies removed.
public class AssetGPULoader : MonoBehaviour
{
	public Camera renderCamera;
	public float distanceFromCamera = 5.0f;

	private List<GameObject> preloaded = new List<GameObject>();

	public void PreLoadObject(GameObject _object)
	{
		if (_object == null)
		{
			return;
		}
		if (preloaded == null)
		{
			preloaded = new List<GameObject>();
		}
		Transform cameraTransform = renderCamera.transform;
		_object.transform.position = cameraTransform.position + cameraTransform.forward * distanceFromCamera;
		preloaded.Add(_object);
		renderCamera.enabled = true;
	}

	public void DisableRenderCam()
	{
		renderCamera.enabled = false;
		if (preloaded == null)
		{
			return;
		}
		foreach (GameObject preloadedObject in preloaded)
		{
			if (preloadedObject != null)
			{
				Destroy(preloadedObject);
			}
		}
		preloaded.Clear();
	}
}
