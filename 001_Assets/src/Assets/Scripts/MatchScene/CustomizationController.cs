/*
 * Lets the player cycle through variants of each part of a character model and moves the camera
 * toward the part being edited. Awake finds the character, the focus points and the camera's
 * starting pose, then gathers the child transforms under fixed mesh paths and the material arrays
 * from Resources. OnGUI buttons change selection indices in savedChar, wrapping at both ends, and
 * set currentMode and mainFocusPoint. Each Update then eases the camera toward that focus or back
 * to its origin, spins the character by speed, hides every variant and activates only the selected
 * ones with their chosen materials. InitCharacter must run first, because it sets myCharacter and
 * meshPath, which all later part lookups build on, and creates savedChar.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizationController : MonoBehaviour 
{
	/// <summary>
	/// Only SetPath is called on it, in Awake.
	/// </summary>
	private PlayerCharacterDataController db = new PlayerCharacterDataController();

	protected GameObject myCharacter;
	/// <summary>
	/// Captured in InitCharacter; the Reset button puts the character back to this rotation.
	/// </summary>
	protected Quaternion characterRotOrigin = Quaternion.identity;
	
	// to keep track of customization
	protected Dictionary<string, int> savedChar;
	
	// string path for Resources method
	protected string meshPath;
	protected string materialPath;
	
	/// <summary>
	/// Degrees per second around the up axis, changed in steps of 50 by the GUI buttons and clamped
	/// to -200..200.
	/// </summary>
	protected int speed;
	
	// For camera movement
	public Camera myCamera;

	/// <summary>
	/// Field-of-view angles in degrees: zoom while editing a part, normal in the default view.
	/// </summary>
	private const int zoom = 25;
	private const int normal = 60;
	
	/// <summary>
	/// Update zooms toward mainFocusPoint whenever this is not DEFAULT, which is why every button
	/// that changes the mode also sets mainFocusPoint.
	/// </summary>
	protected CustomMode currentMode;
	protected Transform mainFocusPoint;
	protected Transform headFocusPoint;
	protected Transform shirtFocusPoint;	
	protected Transform pantFocusPoint;
	protected Transform shoeFocusPoint;
	
	protected Vector3 cameraPosOrigin = Vector3.zero;
	protected Quaternion cameraRotOrigin = Quaternion.identity;
	
	// Hair customization
	protected int maxHair;
	protected Transform[] hairs;
	
	// Head customization
	protected int maxHead;
	protected Transform[] heads;
	
	// Body customization
	protected int maxBody;
	protected Transform[] bodies;

	// For Shirt -- type & color
	protected int maxShirt;
	protected Transform[] shirts;
	protected Material[] shirtColor;	

	// For Pant -- single mesh, only color
	protected int maxPant;
	/// <summary>
	/// A single mesh whose material alone changes, which is why HideAll never deactivates it.
	/// </summary>
	protected Transform pants;
	protected Material[] pantsColor;	
	
	// For Shoe
	protected int maxShoe;
	protected Transform[] shoes;
	protected Material[] shoeColor;
	
	/// <summary>
	/// Shared write cursor for the Init loops. Each loop starts at 0 and ResetIndex zeroes it
	/// afterward, so two loops must never interleave.
	/// </summary>
	protected int index;

	
	#region Unity function
	// Use this for initialization
	private void Awake () 
	{		
		db.SetPath();

		Init();	
	}
	
	private void Init()
	{
		InitCharacter();	
		InitFocusPoint();
		InitCamera();
		InitHair();
		InitHead();
		InitShirt();
		InitPant();
		InitShoe();
	}
	
	private void InitCharacter()
	{
		// GameObject.Find looks up an active object by name and returns null if there is none, in
		// which case the next line throws.
		if( myCharacter == null ) myCharacter = FindGameObject("Character_Medium_Cus");
		
		characterRotOrigin = myCharacter.transform.rotation;
		
		meshPath = "geo_G/mesh_G/";
		materialPath = "Materials/Characters/";			
		
		// reset saved character
		savedChar = new Dictionary<string, int>();
		// Every key starts at 0, so the first variant of each part shows until changed. The keys
		// must match the strings used in OnGUI and ShowSelected, because reading a missing key
		// throws KeyNotFoundException.
		savedChar.Add("Hair", 0);
		savedChar.Add("Head", 0);
		savedChar.Add("Body", 0);
		savedChar.Add("ShirtType", 0 );
		savedChar.Add("ShirtColor", 0 );
		savedChar.Add("PantsType", 0 );
		savedChar.Add("PantsColor", 0 );
		savedChar.Add("ShoeType", 0 );
		savedChar.Add("ShoeColor", 0 );
	}
	
	private void InitFocusPoint()
	{
		headFocusPoint = FindGameObject("HeadFocusPoint").transform;
		shirtFocusPoint = FindGameObject("ShirtFocusPoint").transform;
		pantFocusPoint = FindGameObject("PantFocusPoint").transform;
		shoeFocusPoint = FindGameObject("ShoeFocusPoint").transform;
	}
	
	private void InitCamera()
	{
		// Falls back to a Camera on this same GameObject when none is assigned in the inspector.
		if( myCamera == null ) myCamera = GetComponent<Camera>();

		cameraPosOrigin = myCamera.transform.position;
		cameraRotOrigin = myCamera.transform.rotation;
	}
	
	private void InitHair()
	{
		// The array is sized by child count and filled in transform order, so selection index i
		// shows the i-th child under hair_G.
		maxHair = FindAllChild("hair_G").childCount;
		hairs = new Transform[maxHair];
		
		foreach(Transform child in FindAllChild("hair_G"))
		{
			hairs[index] = child;  
			index++;
		}
		ResetIndex( index );
	}
	
	private void InitHead()
	{
		maxHead = FindAllChild("head_G").childCount;
		heads = new Transform[maxHead];
		
		foreach(Transform child in FindAllChild("head_G"))
		{
			heads[index] = child; 
			index++;
		}
		ResetIndex( index );
	}
	
	private void InitBody()
	{
		maxBody = FindAllChild("body_G").childCount;
		bodies = new Transform[maxBody];
		
		foreach(Transform child in FindAllChild("body_G"))
		{
			bodies[index] = child; 
			index++;
		}	
		ResetIndex( index );
	}
	
	private void InitShirt()
	{
		// Shirt meshes and shirt colors are gathered separately, so any color can be applied to
		// any shirt type.
		maxShirt = FindAllChild("body_G/clothes_G").childCount;
		shirtColor = FindAllMaterial("Jerseys");
		shirts = new Transform[maxShirt];
		
		foreach(Transform child in FindAllChild("body_G/clothes_G"))
		{
			shirts[index] = child; 
			index++;
		}
		ResetIndex( index );
	}
	
	private void InitPant()
	{
		pants = FindAllChild("body_G/pant");
		pantsColor = FindAllMaterial("Pants");
		// Pants have one mesh, so the number of choices is the number of pant materials.
		maxPant = pantsColor.Length;
	}
	
	private void InitShoe()
	{
		maxShoe = FindAllChild("body_G/shoe_G").childCount;
		shoeColor = FindAllMaterial("Shoes");
		shoes = new Transform[maxShoe];
		
		foreach(Transform child in FindAllChild("body_G/shoe_G"))
		{
			shoes[index] = child; 
			index++;
		}
		ResetIndex( index );
	}
		
	// Update is called once per frame
	private void Update () 
	{
		// Within a frame the camera moves first, then HideAll and ShowSelected run back to back,
		// so only the selected variants are active when the frame renders.
		if( currentMode == CustomMode.DEFAULT ) ZoomOut();
		else ZoomIn(mainFocusPoint, zoom);

		RotateCharacter();		
		HideAll();
		ShowSelected();
	}
	
	private void OnGUI()
	{	
		Matrix4x4 scale = GUI.matrix;
		// Scales all later GUI drawing by 2 in x and y; for example, Rect(10,50,160,120) covers
		// 20,100 to 340,340 on screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(2f,2f,1));
		
		GUI.Box(new Rect(10,50,160,120), "Rotate Character");
		GUILayout.BeginArea(new Rect(10,50,160,120));
			GUILayout.Space(30);
			// left-right
			GUILayout.BeginHorizontal();
				GUILayout.Space(25);
				// Each press adds 50, so four presses from 0 reach the 200 cap; the "-->" button
				// below mirrors this toward -200.
				if(GUILayout.Button("<--", GUILayout.Width(50))) 
				{	speed += 50; 
					if( speed >= 200 ) speed = 200;					
				}
				GUILayout.Space(10);
				if(GUILayout.Button("-->", GUILayout.Width(50))) 
				{ 	speed -= 50; 
					if( speed <= -200 ) speed = -200;	
				}
			GUILayout.EndHorizontal();	
			GUILayout.Space(5);
			// stop
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				if(GUILayout.Button("Stop", GUILayout.Width(80))) { speed = 0; }
			GUILayout.EndHorizontal();	
			GUILayout.BeginHorizontal();
				GUILayout.Space(70);
				// Stops the spin and restores the rotation captured in InitCharacter.
				if(GUILayout.Button("Reset", GUILayout.Width(80))) { speed = 0; myCharacter.transform.rotation = characterRotOrigin;  }
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// List button
		// hair, head, shirt, pant(color), shoes
		GUI.skin.box.fontStyle = FontStyle.Bold;
		GUI.Box(new Rect(400, 50, 215, 320), "Character Customization");
		GUILayout.BeginArea(new Rect(400, 50, 400, 320));
			GUILayout.Space(30);
			// hair
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Hair", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{
					mainFocusPoint = headFocusPoint;
					currentMode = CustomMode.HEAD;
					savedChar["Hair"] -= 1;
					// Wraps downward: with maxHair 3, index 0 minus 1 gives -1, which becomes 2.
					if( savedChar["Hair"] < 0 ) savedChar["Hair"] = maxHair - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = headFocusPoint;
					currentMode = CustomMode.HEAD;
					savedChar["Hair"] += 1; 
					// Wraps upward: with maxHair 3, index 2 plus 1 gives 3, which becomes 0. The
					// other rows wrap the same way.
					if( savedChar["Hair"] >= maxHair ) savedChar["Hair"] = 0;
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// head
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Face", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{
					mainFocusPoint = headFocusPoint;
					currentMode = CustomMode.HEAD;
					// The "Face" row edits the "Head" key and the heads array.
					savedChar["Head"] -= 1;
					if( savedChar["Head"] < 0 ) savedChar["Head"] = maxHead - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = headFocusPoint;
					currentMode = CustomMode.HEAD;
					savedChar["Head"] += 1; 
					if( savedChar["Head"] >= maxHead ) savedChar["Head"] = 0;
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// shirt type
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Shirt Type", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shirtFocusPoint;
					currentMode = CustomMode.SHIRTS;
					savedChar["ShirtType"] -= 1; 
					if( savedChar["ShirtType"] < 0 ) savedChar["ShirtType"] = maxShirt - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shirtFocusPoint;
					currentMode = CustomMode.SHIRTS;
					savedChar["ShirtType"] += 1; 
					if( savedChar["ShirtType"] >= maxShirt ) savedChar["ShirtType"] = 0;	
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// shirt color
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Shirt Color", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shirtFocusPoint;
					currentMode = CustomMode.SHIRTS;
					savedChar["ShirtColor"] -= 1; 
					// Colors wrap on the length of the loaded material array rather than on a
					// stored max count.
					if( savedChar["ShirtColor"] < 0 ) savedChar["ShirtColor"] = shirtColor.Length - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shirtFocusPoint;
					currentMode = CustomMode.SHIRTS;
					savedChar["ShirtColor"] += 1; 
					if( savedChar["ShirtColor"] >= shirtColor.Length ) savedChar["ShirtColor"] = 0;
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// pant color
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Pants Color", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = pantFocusPoint;
					currentMode = CustomMode.PANTS;
					savedChar["PantsColor"] -= 1; 
					// maxPant equals pantsColor.Length, so this wraps over the pant materials.
					if( savedChar["PantsColor"] < 0 ) savedChar["PantsColor"] = maxPant - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = pantFocusPoint;
					currentMode = CustomMode.PANTS;
					savedChar["PantsColor"] += 1; 
					if( savedChar["PantsColor"] >= maxPant ) savedChar["PantsColor"] = 0;
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// shoes type
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Shoes Type", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shoeFocusPoint;
					currentMode = CustomMode.SHOES;
					savedChar["ShoeType"] -= 1; 
					if( savedChar["ShoeType"] < 0 ) savedChar["ShoeType"] = maxShoe - 1;
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shoeFocusPoint;
					currentMode = CustomMode.SHOES;
					savedChar["ShoeType"] += 1; 
					if( savedChar["ShoeType"] >= maxShoe ) savedChar["ShoeType"] = 0;					
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			// shoes color
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label("Shoes Color", GUILayout.Width(80));
				if(GUILayout.Button("<", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shoeFocusPoint;
					currentMode = CustomMode.SHOES;
					savedChar["ShoeColor"] -= 1; 
					if( savedChar["ShoeColor"] < 0 ) savedChar["ShoeColor"] = shoeColor.Length - 1;					
				}
				GUILayout.Space(10);
				if(GUILayout.Button(">", GUILayout.Width(40))) 
				{ 
					mainFocusPoint = shoeFocusPoint;
					currentMode = CustomMode.SHOES;
					savedChar["ShoeColor"] += 1; 
					if( savedChar["ShoeColor"] >= shoeColor.Length ) savedChar["ShoeColor"] = 0;	
				}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
			
			GUILayout.BeginHorizontal();
				GUILayout.Space(50);
				if(GUILayout.Button("Back", GUILayout.Width(100))) 
				{ 
					// Only the mode changes; selections stay, and Update eases the camera back to
					// its origin.
					currentMode = CustomMode.DEFAULT; 
				}
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	#endregion
	
	#region function
	private GameObject FindGameObject(string _path)
	{
		return GameObject.Find(_path);
	}
	
	private Transform FindAllChild(string _path)
	{
		// A slash-separated path walks down through named descendants, for example
		// "geo_G/mesh_G/body_G/shoe_G"; the result is null if any step is missing.
		return myCharacter.transform.FindChild(meshPath + _path);
	}
	
	private Material[] FindAllMaterial(string _path)
	{
		// Loads every Material under Resources/Materials/Characters/<_path>, in the order Unity
		// returns them.
		return Resources.LoadAll<Material>(materialPath + _path);
	}
	
	private void ResetIndex(int _index)
	{
		// Sets the shared cursor back to 0 for the next Init loop.
		index = 0;		
	}
	
	private void RotateCharacter()
	{
		// Rotation per frame is speed × deltaTime degrees; for example, speed 100 at a 0.02 s
		// frame turns 2 degrees.
		myCharacter.transform.Rotate (Vector3.up * Time.deltaTime * speed);
	}
	
	private void HideAll()
	{
		// Pants are left out because their single mesh stays visible and only its material
		// changes.
		for(int i = 0; i < maxHair; i++) hairs[i].gameObject.SetActive(false);
		for(int i = 0; i < maxHead; i++) heads[i].gameObject.SetActive(false);
		for(int i = 0; i < maxShirt; i++) shirts[i].gameObject.SetActive(false);
		for(int i = 0; i < maxShoe; i++) shoes[i].gameObject.SetActive(false);
	}
	
	private void ShowSelected()
	{
		hairs[ savedChar["Hair"] ].gameObject.SetActive(true);
		heads[ savedChar["Head"] ].gameObject.SetActive(true);
		shirts[ savedChar["ShirtType"] ].gameObject.SetActive(true);
		// Assigning renderer.material gives this renderer its own material instance, so the
		// selected color does not change the shared asset.
		shirts[ savedChar["ShirtType"] ].renderer.material = shirtColor[ savedChar["ShirtColor"] ];
		pants.renderer.material = pantsColor[ savedChar["PantsColor"] ];
		shoes[ savedChar["ShoeType"] ].gameObject.SetActive(true);
		shoes[ savedChar["ShoeType"] ].renderer.material = shoeColor[ savedChar["ShoeColor"] ];
	}
	
	private void ZoomIn(Transform _target, int _zoom)
	{		
		// For shoes, the camera aims 0.5 units above the focus point's height. In both cases only
		// the height changes, while x and z stay at the camera's original values.
		if( currentMode == CustomMode.SHOES )
			myCamera.transform.position = Vector3.Lerp( myCamera.transform.position, new Vector3(cameraPosOrigin.x, _target.position.y + 0.5f, cameraPosOrigin.z), Time.deltaTime * 6f);
		else
			myCamera.transform.position = Vector3.Lerp( myCamera.transform.position, new Vector3(cameraPosOrigin.x, _target.position.y, cameraPosOrigin.z), Time.deltaTime * 6f);
		
		Quaternion headRot = Quaternion.LookRotation( _target.position - myCamera.transform.position);	
		// A Lerp/Slerp factor of deltaTime × 6 closes a share of the remaining gap each frame; at
		// 60 fps that is about 10%, so the camera eases in and slows as it nears the target.
		myCamera.transform.rotation = Quaternion.Slerp(myCamera.transform.rotation, headRot,  Time.deltaTime * 6f);
		
		myCamera.fieldOfView = Mathf.Lerp(myCamera.fieldOfView, _zoom, Time.deltaTime * 6f);	
	}
	
	private void ZoomOut()
	{
		// Moves toward the starting position captured in InitCamera, using this GameObject's
		// position as the starting point of the blend.
		myCamera.transform.position = Vector3.Lerp( this.transform.position, cameraPosOrigin, Time.deltaTime * 6f);
		myCamera.transform.rotation = Quaternion.Slerp(myCamera.transform.rotation, cameraRotOrigin,  Time.deltaTime * 6f);
		// The field of view eases back to 60 at the same rate that ZoomIn uses.
		myCamera.fieldOfView = Mathf.Lerp(myCamera.fieldOfView, normal, Time.deltaTime * 6f);	
	}
	#endregion
}
