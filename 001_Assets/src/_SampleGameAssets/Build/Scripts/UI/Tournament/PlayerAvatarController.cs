using UnityEngine;
using System;
using System.Collections;

// A photo booth for a player's avatar: the player's customized model stands in front of the booth's
// camera and its picture becomes the avatar sprite of the menus (here a blank sprite of the
// picture's size stands for the rendered picture).
public class PlayerAvatarController : MonoBehaviour
{
	// Whose avatar this booth takes (NONE: PlayerAvatar2 is the second player's, others the first's).
	public PlayerType playerType = PlayerType.NONE;
	// The booth's model, dressed as the player's character.
	public CustomizationLoad avatarModel;

	public Action<PlayerType, Sprite> OnCaptureComplete;

	private bool isCustomAvatar;

	private PlayerType Owner
	{
		get
		{
			if (playerType != PlayerType.NONE)
			{
				return playerType;
			}
			return name.EndsWith("2") ? PlayerType.PLAYER2 : PlayerType.PLAYER;
		}
	}

	// _isCustom: the player's own customized character; otherwise the booth stays empty (preset
	// characters have drawn avatars).
	public void CreatePlayerAvatar(bool _isCustom)
	{
		isCustomAvatar = _isCustom;
		if (avatarModel == null)
		{
			return;
		}
		avatarModel.gameObject.SetActive(_isCustom);
		if (_isCustom)
		{
			avatarModel.LoadCharacter(DataManager.Instance.GetCharacterData(Owner));
		}
	}

	// Takes the picture at the end of the frame, sized to _frame (the image's frame) at _size percent.
	public void GetCapturedSprite(GameObject _frame, float _size)
	{
		StartCoroutine(Capture(_frame, _size));
	}

	private IEnumerator Capture(GameObject _frame, float _size)
	{
		yield return new WaitForEndOfFrame();

		Vector2 frameSize = new Vector2(100.0f, 100.0f);
		RectTransform frameRect = _frame != null ? _frame.GetComponent<RectTransform>() : null;
		if (frameRect != null)
		{
			frameSize = new Vector2(frameRect.rect.width, frameRect.rect.height);
		}
		int width = Math.Max(1, (int)(frameSize.x * _size / 100.0f));
		int height = Math.Max(1, (int)(frameSize.y * _size / 100.0f));

		Texture2D picture = new Texture2D(width, height);
		Sprite sprite = Sprite.Create(picture, new Rect(0.0f, 0.0f, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = (isCustomAvatar ? "CustomAvatar_" : "Avatar_") + Owner;

		if (OnCaptureComplete != null)
		{
			OnCaptureComplete(Owner, sprite);
		}
	}
}
