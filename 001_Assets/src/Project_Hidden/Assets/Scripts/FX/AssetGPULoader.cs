using UnityEngine;

public class AssetGPULoader : MonoBehaviour
{
}
