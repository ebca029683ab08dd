/*
 * Previews stadium objects: on-screen buttons activate one of four stadiums, load its lightmap and
 * light probe data through LightmapLoader, and swap between two scene cameras, while Update slowly
 * turns the active stadium around its vertical axis. Start finds both cameras by name and
 * deactivates Camera_2.
 */
using UnityEngine;

public class TestStadium : MonoBehaviour {

    public GameObject stadiumMalaysia;
    public GameObject stadiumAmerica;
    public GameObject stadiumEngland;
    public GameObject stadiumChina;
    public LightmapLoader lightmaploader;

    private Camera cam1;
    private Camera cam2;

	// Use this for initialization
	void Start () {
        // Objects named Camera_1 and Camera_2 must exist in the scene; with Camera_2 off, each
        // swap press flips both so they stay opposite.
        cam1 = GameObject.Find("Camera_1").camera;
        cam2 = GameObject.Find("Camera_2").camera;
        cam2.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

        // Only the first active stadium in this order turns, even if several are active.
        if(stadiumMalaysia.activeSelf == true)
        {
            Rotate(stadiumMalaysia);
        }
        else if(stadiumAmerica.activeSelf == true)
        {
            Rotate(stadiumAmerica);
        }
        else if(stadiumEngland.activeSelf == true)
        {
            Rotate(stadiumEngland);
        }
        else if (stadiumChina.activeSelf == true)
        {
            Rotate(stadiumChina);
        }
	}

    void OnGUI()
    {
        // Scales all GUI coordinates by 2 on x and y, so a 120x20 button covers 240x40 pixels and
        // the rect at y 40 starts at pixel 80.
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (2,2,1));

        if (GUI.Button (new Rect (0,0,120,20), "Stadium_Malaysia"))
        {  
            RunStadium(stadiumMalaysia);
            lightmaploader.Init ("lightmap_malaysia", "lightprobes_malaysia");
        }

        if (GUI.Button (new Rect (0,40,120,20), "Stadium_America"))
        {  
            RunStadium(stadiumAmerica);
            lightmaploader.Init ("lightmap_america", "lightprobes_america");
        }

        if (GUI.Button (new Rect (0,80,120,20), "Stadium_England"))
        {  
            RunStadium(stadiumEngland);
            lightmaploader.Init ("lightmap_england", "lightprobes_england");
        }

        if (GUI.Button (new Rect (0,120,120,20), "Stadium_China"))
        {  
            RunStadium(stadiumChina);
            lightmaploader.Init ("lightmap_china", "lightprobes_china");
        }

        // The x is in scaled units: with Screen.width 800 it is 280, which lands at pixel 560, and
        // the doubled width of 240 makes the button end at the right edge.
        if (GUI.Button (new Rect ((Screen.width / 2) - 120,0,120,20), "Swap Camera"))
        {  
            cam1.gameObject.SetActive(!cam1.gameObject.activeSelf);
            cam2.gameObject.SetActive(!cam2.gameObject.activeSelf);
        }
    }

    private void ResetStadium()
    {
        stadiumMalaysia.transform.eulerAngles = new Vector3 (0,0,0);
        stadiumAmerica.transform.eulerAngles = new Vector3 (0,0,0);
        stadiumEngland.transform.eulerAngles = new Vector3 (0,0,0);
        stadiumChina.transform.eulerAngles = new Vector3 (0,0,0);
    }

    private void Rotate(GameObject stadium)
    {
        // Adds 10 degrees per second of frame time to the y angle, keeping x and z unchanged.
        stadium.transform.eulerAngles = new Vector3 (stadium.transform.eulerAngles.x, stadium.transform.eulerAngles.y + (10 * Time.deltaTime * 1), stadium.transform.eulerAngles.z);
    }

    private void RunStadium(GameObject stadium)
    {
        // Rotations are zeroed before switching, so a newly shown stadium starts from its
        // unrotated pose.
        ResetStadium();
        stadiumMalaysia.SetActive(false);
        stadiumAmerica.SetActive(false);
        stadiumEngland.SetActive(false);
        stadiumChina.SetActive(false);

        stadium.SetActive(true);
    }
}
