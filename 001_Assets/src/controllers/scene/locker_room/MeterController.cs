using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Animates a stat bar (and its number) to a value of at most max; the bar's fill is value / max. The callers'
// min (0, 1, or 100 for the overall stat's bars) is no floor of the value shown.
public static class MeterController
{
	private const float duration = 0.5f;
	private static int generation;

	// Stops every bar animation that is running.
	public static void OnStopStatChange()
	{
		generation++;
	}

	public static IEnumerator StartStatChanges(Image _image, int _value, int _min, int _max)
	{
		return StartStatChanges(_image, null, _value, _min, _max);
	}

	public static IEnumerator StartStatChanges(Image _image, Text _text, int _value, int _min, int _max)
	{
		return Animate(_image, _text, _image.fillAmount * _max, _value, _min, _max);
	}

	public static IEnumerator StartStatChangesFrom(Image _image, Text _text, int _from, int _to, int _min, int _max)
	{
		return Animate(_image, _text, _from, _to, _min, _max);
	}

	private static IEnumerator Animate(Image _image, Text _text, float _from, int _to, int _min, int _max)
	{
		int run = generation;
		float target = System.Math.Max(0, System.Math.Min(_to, _max));
		float t = 0f;
		while (t < 1f)
		{
			if (run != generation)
			{
				yield break;
			}
			t = Mathf.Clamp01(t + Time.deltaTime / duration);
			Show(_image, _text, Mathf.Lerp(_from, target, t), _max);
			yield return null;
		}
	}

	private static void Show(Image _image, Text _text, float _value, int _max)
	{
		_image.fillAmount = _value / _max;
		if (_text != null)
		{
			_text.text = ((int)System.Math.Round(_value)).ToString();
		}
	}
}
