using UnityEngine;

public class LightmapLoader : MonoBehaviour
{
}
