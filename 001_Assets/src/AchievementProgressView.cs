using PlayerTags;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Unity creates this component itself, so the constructor must stay parameterless.
/// </summary>
public class AchievementProgressView : MonoBehaviour
{
	public AchievementProgressView ()
	{
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
