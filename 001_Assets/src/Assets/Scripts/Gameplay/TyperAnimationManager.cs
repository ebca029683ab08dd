using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

// Types a text into a UI Text one character at a time (tutorial boxes, story dialogs), on the
// game's unscaled frame time so it also runs while the game is paused; a tap can skip to the end.
public class TyperAnimationManager : MonoBehaviour
{
	private const float defaultCharDelay = 0.03f;

	private static TyperAnimationManager instance;

	public bool isTypeFinish;
	public bool isSkipped;

	public static TyperAnimationManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<TyperAnimationManager>();
			}
			if (instance == null)
			{
				instance = new GameObject("TyperAnimationManager").AddComponent<TyperAnimationManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void EnableTyping(Text _text, string _message, Action _onFinish)
	{
		EnableTyping(_text, _message, _onFinish, 0.0f, 0.0f, defaultCharDelay);
	}

	// _startDelay: wait before the first character; _endDelay: wait after the last one before
	// _onFinish; _charDelay: time between characters.
	public void EnableTyping(Text _text, string _message, Action _onFinish, float _startDelay, float _endDelay, float _charDelay)
	{
		StopAllCoroutines();
		isTypeFinish = false;
		_text.text = string.Empty;
		StartCoroutine(Type(_text, _message ?? string.Empty, _onFinish, _startDelay, _endDelay, _charDelay));
	}

	public void SkipTyping(Text _text, string _message)
	{
		SkipTyping(_text, _message, null);
	}

	// Shows the whole text at once and finishes the typing.
	public void SkipTyping(Text _text, string _message, Action _onFinish)
	{
		StopAllCoroutines();
		_text.text = _message;
		isSkipped = true;
		isTypeFinish = true;
		if (_onFinish != null)
		{
			_onFinish();
		}
	}

	private IEnumerator Type(Text _text, string _message, Action _onFinish, float _startDelay, float _endDelay, float _charDelay)
	{
		yield return Wait(_startDelay);

		int shown = 0;
		float elapsed = 0.0f;
		while (shown < _message.Length)
		{
			elapsed += Time.unscaledDeltaTime;
			int count = _charDelay <= 0.0f ? _message.Length : Math.Min(_message.Length, (int)(elapsed / _charDelay));
			if (count > shown)
			{
				shown = count;
				_text.text = _message.Substring(0, shown);
			}
			if (shown < _message.Length)
			{
				yield return null;
			}
		}

		yield return Wait(_endDelay);

		isTypeFinish = true;
		if (_onFinish != null)
		{
			_onFinish();
		}
	}

	private IEnumerator Wait(float _seconds)
	{
		float elapsed = 0.0f;
		while (elapsed < _seconds)
		{
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}
	}
}
