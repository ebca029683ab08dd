using UnityEngine;

public class StartPageView : MonoBehaviour
{
}
