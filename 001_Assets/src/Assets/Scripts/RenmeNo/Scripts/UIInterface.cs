using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIInterface
{
}
