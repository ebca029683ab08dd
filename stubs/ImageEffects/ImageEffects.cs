// Stand-in for Unity's standard image effects (global namespace, as the callers use them):
// camera components that keep their settings; nothing is drawn.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float blur;
    public float intensity;
}

public class BlurEffect : MonoBehaviour
{
}
