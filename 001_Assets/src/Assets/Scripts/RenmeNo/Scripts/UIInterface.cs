using UnityEngine;
using UnityEngine.UI;

// The parts of the PlayerTags popup (PlayerTagsUIHandler.UI_Interface), set on the PlayerTagCanvas prefab.
[System.Serializable]
public class UIInterface
{
	public Canvas PlayerTagCanvas;
	public GameObject background;

	public GameObject loginPanel;
	public InputField login_username;
	public InputField login_password;

	public GameObject registerPanel;
	public InputField register_username;
	public InputField register_password;
	public InputField register_validate_password;

	public Text usernameError;
	public Text passwordError;

	// The message box: a "PopoutText" Text child and an OK "Button" child.
	public GameObject PopoutText;
}
