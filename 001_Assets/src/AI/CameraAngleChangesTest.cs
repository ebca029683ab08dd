/*
 * Lets the user switch between two cameras at runtime. Start shows StartCamera and hides
 * SideCamera, and two on-screen buttons swap which one is enabled.
 */
using UnityEngine;

public class CameraAngleChangesTest : MonoBehaviour
{
    public Camera StartCamera;
    public Camera SideCamera;

    private void Awake()
    {
        
    }

	// Use this for initialization
    private void Start()
    {
        StartCamera.camera.enabled = true;
        SideCamera.camera.enabled = false;
	}
	
	// Update is called once per frame
    private void Update()
    {
	
	}

    private void OnGUI()
    {
        // Both buttons sit in a 768 by 600 area starting 100 pixels down. Each click enables one
        // camera of the pair and disables the other.
        GUILayout.BeginArea(new Rect(0, 100, 768, 600));
        if (GUILayout.Button("Normal Angle", GUILayout.MaxHeight(100), GUILayout.MaxWidth(200)))
        {
            StartCamera.camera.enabled = true;
            SideCamera.camera.enabled = false;
        }

        if (GUILayout.Button("45 Angle", GUILayout.MaxHeight(100), GUILayout.MaxWidth(200)))
        {
            StartCamera.camera.enabled = false;
            SideCamera.camera.enabled = true;
        }
        GUILayout.EndArea();
    }
}
