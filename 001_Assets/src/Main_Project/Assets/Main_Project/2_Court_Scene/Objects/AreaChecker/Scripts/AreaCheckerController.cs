/*
 * Tracks the court's area-checker trigger objects and the bounds used to judge positions.
 * InitializeColliderList collects the checker children and reads the in-court and net bounds. The
 * TriggerColliderOnOff overloads toggle all checkers, or only those of one type or name. Callers
 * choose the active area through SetCurrentBounds and SetCurrentServiceBounds. OutOfBound and
 * CheckOutSide then test or move positions against currentBound, so it must be set before they are
 * used. Awake records the starting pose that ResetAreaChecker restores after ReverseAreaChecker
 * turns the object around.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AreaCheckerController : MonoBehaviour
{
    public enum AreaCheckerType
    {
        SERVICE = 0,
        INCOURT = 1
    }

    /// <summary>
    /// Filled by InitializeColliderList, which appends, so clear it before loading another set or
    /// the entries will repeat.
    /// </summary>
    List<Transform> areaCheckerList;

    private Transform thisTransform;
    private bool IsInside;
    private Vector3 oriPosition;
    private Quaternion oriRotation;
    private Bounds inCourtBound;
    private Bounds netBound;
    private Bounds currentServiceBound;
    private Bounds currentBound;

    void Awake()
    {
        thisTransform = transform;
        oriPosition = thisTransform.position;
        oriRotation = thisTransform.rotation;
        areaCheckerList = new List<Transform>();
        IsInside = false;
    }

    /// <summary>
    /// Collects the direct children of the named child of this object. It then finds the objects
    /// named _gameObj plus "InCourt" and "NetCollider" anywhere in the scene and copies their
    /// collider bounds.
    /// </summary>
    public void InitializeColliderList(string _gameObj)
    {
        Transform parentTransform = thisTransform.FindChild(_gameObj).transform;
        foreach (Transform child in parentTransform)
        {
            areaCheckerList.Add(child);
        }

        //	set area boundaries 
        inCourtBound = GameObject.Find(_gameObj + "InCourt").transform.collider.bounds;
        netBound = GameObject.Find("NetCollider").transform.collider.bounds;
    }

    public void TriggerColliderOnOff(bool _control)
    {
        foreach (Transform child in areaCheckerList)
        {
            child.gameObject.SetActive(_control);
        }
    }

    /// <summary>
    /// Every listed child must carry an AreaChecker component, because the checker is read without
    /// a null test.
    /// </summary>
    public void TriggerColliderOnOff(bool _control, AreaCheckerType _type)
    {
        foreach (Transform child in areaCheckerList)
        {
            AreaChecker checker = child.GetComponent(typeof(AreaChecker)) as AreaChecker;
            if (checker.colliderType == _type)
            {
                child.gameObject.SetActive(_control);
            }
        }
    }

    /// <summary>
    /// A component's name is its GameObject's name, so this matches the child whose object is
    /// called _name.
    /// </summary>
    public void TriggerColliderOnOff(bool _control, string _name)
    {
        foreach (Transform child in areaCheckerList)
        {
            AreaChecker checker = child.GetComponent(typeof(AreaChecker)) as AreaChecker;
            if (checker.name == _name)
            {
                child.gameObject.SetActive(_control);
            }
        }
    }

    /// <summary>
    /// The end line is mirrored on both sides, and the sign of pos.z picks the side. With _control
    /// true, a point is pulled back inside by up to 0.5. Otherwise it is pushed out by up to 1.
    /// Both random offsets are drawn once per call and shared by the two axes.
    /// </summary>
    public Vector3 OutOfBound(Vector3 pos, bool _control)
    {
        float gap = Random.Range(0f, 1f);
        float gap_inside = Random.Range(0f, 0.5f);
        // Example: center (0,0,-6) and extents (4,0,6) give an end line at 12, a right line at 4
        // and a left line at -4.
        float currentEndLine = Mathf.Abs(currentBound.center.z) + currentBound.extents.z;
        float currentRightLine = currentBound.center.x + currentBound.extents.x;
		float currentLeftLine = currentBound.center.x - currentBound.extents.x;

        if (_control)
        {
            //z
            if (Mathf.Abs(pos.z) > currentEndLine - 0.5f)
            {
                // A z near or past the end line is redrawn within 0.5 inside it. With an end line
                // of 12, z = 11.8 becomes a value from 11.5 to 12.
                pos.z = (pos.z > 0) ? currentEndLine - gap_inside : -currentEndLine + gap_inside;
            }

            //x
            if (pos.x > currentRightLine)
            {
                pos.x = (currentRightLine - gap_inside);
            }

            if (pos.x < currentLeftLine)
            {
                pos.x = (currentLeftLine + gap_inside);
            }
        }
        else
        {
            //z
            if (Mathf.Abs(pos.z) > currentEndLine)
            {
                // A z past the end line lands within 1 beyond it. With an end line of 12, z = -13
                // becomes a value from -13 to -12.
                pos.z = (pos.z > 0) ? currentEndLine + gap : -currentEndLine - gap;
            }

            //x
            if (pos.x > currentRightLine + gap)
            {
                // An x beyond the side line plus the gap is snapped to that distance, and an x
                // within the gap is left as it is.
                pos.x = (currentRightLine + gap);
            }

            if (pos.x < currentLeftLine - gap)
            {
                pos.x = (currentLeftLine - gap);
            }
        }

        return pos;
    }

    /// <summary>
    /// Returns true when the point lies inside currentBound, and false outside it.
    /// </summary>
    public bool CheckOutSide(Vector3 _targetPos)
    {
        bool bounded = currentBound.Contains(_targetPos);
        return bounded;
    }

    /// <summary>
    /// Turns the checkers around for the opposite end of the court. ResetAreaChecker undoes the
    /// turn.
    /// </summary>
    public void ReverseAreaChecker()
    {
        thisTransform.Rotate(new Vector3(0, 180, 0));
    }

    public void ResetAreaChecker()
    {
        transform.position = oriPosition;
        transform.rotation = oriRotation;
    }

    public void SetIsInside(bool _control)
    {
        IsInside = _control;
    }

    /// <summary>
    /// The name must match a listed child, because GetAreaChecker returns null for an unknown name.
    /// </summary>
    public void SetCurrentServiceBounds(string _bounds)
    {
        currentServiceBound = GetAreaChecker(_bounds).collider.bounds;
    }

    public void SetCurrentBounds(Bounds _currentBounds)
    {
        currentBound = _currentBounds;
    }

    public void ClearAreaCheckerList()
    {
        areaCheckerList.Clear();
    }

    public List<Transform> GetAreaCheckerList()
    {
        return areaCheckerList;
    }

    /// <summary>
    /// Linear search that returns the first child with the given name, or null if none matches.
    /// </summary>
    public Transform GetAreaChecker(string _name)
    {
        foreach (Transform child in areaCheckerList)
        {
            if (child.name == _name)
            {
                return child;
            }
        }

        return null;
    }

    public Bounds GetIncourtBound()
    {
        return inCourtBound;
    }

    public Bounds GetNetBound()
    {
        return netBound;
    }

    public Bounds GetCurrentServiceBound()
    {
        return currentServiceBound;
    }

    public Bounds GetCurrentBound()
    {
        return currentBound;
    }

    public bool GetIsInSide()
    {
        return IsInside;
    }
}
