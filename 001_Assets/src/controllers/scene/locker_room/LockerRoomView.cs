using UnityEngine;
using UnityEngine.UI;

public class LockerRoomView : MonoBehaviour
{
}
