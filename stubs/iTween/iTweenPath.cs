// Stand-in for iTweenPath: a component holding a named list of world-space points (set by
// the scene's builder) that iTween.MoveTo follows; GetPath finds an enabled one by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The nodes of the enabled path of that name (case ignored); null when there is none.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
        {
            if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return path.nodes.ToArray();
        }
        Debug.LogError("No path with the name '" + requestedName + "' exists!");
        return null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        return nodes == null ? null : nodes.Reverse().ToArray();
    }
}
