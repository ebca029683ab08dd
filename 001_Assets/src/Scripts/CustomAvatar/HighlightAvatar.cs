/*
 * Moves one frame object onto the selected avatar image, matching its position and size, dims the
 * previous selection to alpha 150 and makes the new one opaque. The frame is instantiated on the
 * first call only. OnAvatarClicked reports the id parsed from the framed object's name, so
 * GenerateFrame must run first.
 */
using UnityEngine;
using UnityEngine.UI; 
public class HighlightAvatar : MonoBehaviour {
	public GameObject frame;
	private GameObject newFrame;
	private GameObject previousSelected;
	private readonly Color32 inSelect = new Color32(255,255,255,150);
	private readonly Color32 selected = new Color32(255,255,255,255);
	private GameObject raycastedObj;
	private bool isFrameExist = false;
	private bool isDragging = false;
	private Vector2 currPos;
	private Vector2 prePos;

	private int selectedId;
	public System.Action<int> OnAvatarClick;

	public void GenerateFrame(Transform _parent, int _id, string _objName){
		GenerateFrame(_parent.Find(_id + _objName).gameObject);

	}


	public void GenerateFrame(GameObject _obj){
		
		if(raycastedObj!=null){
			previousSelected = raycastedObj;
		}
		raycastedObj = _obj;
		if(!isFrameExist){
		newFrame = Instantiate(frame) as GameObject;

		}
		isFrameExist = true;

		newFrame.transform.parent = raycastedObj.transform;
		newFrame.transform.position = raycastedObj.transform.position;
		RectTransform frameRect = newFrame.GetComponent<RectTransform>();
		frameRect.sizeDelta = raycastedObj.GetComponent<RectTransform>().sizeDelta;

		if(previousSelected!=null){
			previousSelected.GetComponent<Image>().color = inSelect;

		}



		_obj.GetComponent<Image>().color = selected;

	}

	public void OnAvatarClicked(GameObject _obj){

		string[] id = raycastedObj.name.Split('_');
		// A name like "7_avatar" yields 7; int.Parse throws if the text before the first
		// underscore is not a number.
		selectedId = int.Parse(id[0]);

		if(OnAvatarClick != null){
			OnAvatarClick(selectedId);
		}


	}



}
