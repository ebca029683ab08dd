using UnityEngine;

public class ResourceLoader
{
}
