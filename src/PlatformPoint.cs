//	A simple point indicator
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-point component. IsFirst and IsLast are only as current as the last call to
/// CheckForFirstOrLast.
/// </summary>
[Serializable]
public class PlatformPoint : MonoBehaviour {
    /// <summary>
    /// This file is responsible for condensing up the point managing features that are charactersistic of the point class this class is the behavior center
    /// of all behaviors that are related to the gameobjects point(s)
    /// use Notes;
    /// "This code does not understand the concept of state this code will assume every given gameobject is a gameobject it does not check for parents."
    /// Attach this to an indivual point(gameobject) that can be selected as an arbitrary point in the an array list
    /// The script manages the gamebehavior
    /// It does not check if a point has moved to another position
    /// This just manages the behavior and holds the information without checks or can provide information that is charactersitic to the gameobject it is attached to
    /// </summary>
    [SerializeField] [HideInInspector] public int pointID;
    [HideInInspector] [SerializeField] public bool IsBezier;
    [SerializeField] [HideInInspector] public PlatformPoint.BezierHandle Handle;
    [SerializeField] [HideInInspector] public bool IsLast;
    [HideInInspector] [SerializeField] public bool IsFirst;

    /// <summary>
    /// start and end cache the tangents' local positions. This lets the tangent objects be
    /// destroyed and later recreated at the same place.
    /// </summary>
    [Serializable]
    public class BezierHandle {
        // innerclass.
        [SerializeField] public int ID;
        [SerializeField] public Transform startTangent;
        [SerializeField] public Transform endTangent;
        [SerializeField] public Vector3 start;
        [SerializeField] public Vector3 end;
        [SerializeField] public int Smoothness;

        /// <summary>
        /// BezierHandle is not a MonoBehaviour, so Unity never calls this on its own. It only runs
        /// if something calls it explicitly.
        /// </summary>
        void OnDrawGizmos() {
            if (startTangent != null) {
                Gizmos.DrawIcon(startTangent.position, "StartHandle_" + ID, true);
                start = startTangent.localPosition;
            }

            if (endTangent != null) {
                Gizmos.DrawIcon(endTangent.position, "EndHandle_" + ID, true);
                end = endTangent.localPosition;
            }
        }
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.green;
        // This makes the icon at the first point target always.
        Gizmos.DrawIcon(transform.position, this.transform.name, true);
        // for visualizing it's location throughout the scene.
        var shandle = GetHandle();
        if (shandle.startTangent != null) {
            shandle.start = shandle.startTangent.localPosition;
        }

        if (shandle.endTangent != null) {
            shandle.end = shandle.endTangent.localPosition;
        }
    }

    // Drawn only when selected
    void OnDrawGizmosSelected() {
        Gizmos.DrawIcon(transform.position, this.transform.name, true);
    }

    public static GameObject CreatePoint(int pointID, Transform parent) {
        // The new object keeps the default name and sits at the world origin, since reparenting
        // keeps the world position. The caller is expected to name and place it.
        GameObject platformObj = new GameObject();
        PlatformPoint point = platformObj.AddComponent<PlatformPoint>();
        // change the point id. 
        point.pointID = pointID;
        platformObj.transform.parent = parent;
        // attach this object to the parent
        return platformObj;
    }

    /// <summary>
    /// This function creates a handle if it doesn't already exist.
    /// </summary>
    /// <returns>A bezier handle, defining the control points of a Bezier curve.</returns>
    public BezierHandle GetHandle() {
        // Smoothness is the number of samples per segment in GetBezierPoints, so 20 gives 20
        // points.
        if (Handle == null) {
            // Create a new Bezier handle with the current point's ID.
            Handle = new BezierHandle();
            Handle.ID = this.pointID;
            // Set the default smoothness of the handle.
            Handle.Smoothness = 20;
        }

        return Handle;
    }

    public void LoadHandles(bool isNextPoint) {
        var sHandle = GetHandle();
        // if the platform is a bezier platform load both handles.
        if (IsBezier) {
            AddStartHandle(sHandle.start);
            AddEndHandle(sHandle.end);
        }
        else {
            if (isNextPoint) {
                AddEndHandle(sHandle.end);
            }
        }
    }

    //For just line renderer 
    public void LoadStartHandle() {
        var sHandle = GetHandle();
        AddStartHandle(sHandle.start);
    }

    public void LoadEndHandle() {
        var sHandle = GetHandle();
        AddEndHandle(sHandle.end);
    }
    /// <summary>
    /// Creates two handles defining to define the curve for a bezier 
    /// curve. This function will not execute if it is the last point in the 
    /// Bezier curve (since a subsequent point is needed to define handles).
    /// </summary>
    /// <param name="pos"></param>
    public void AddStartHandle(Vector3 pos) {
        // add a game object to support the bezier handle.
        var sHandle = GetHandle();
        // don't add a handle if one already exists.
        if (sHandle.startTangent == null && !IsLast) {
            GameObject handleObj = new GameObject("StartHandle_" + this.name);
            handleObj.transform.parent = this.transform;
            BezierHelper helper = handleObj.AddComponent<BezierHelper>();
            helper.ID = sHandle.ID;
            // assign the handle to the 
            sHandle.startTangent = handleObj.transform;
            // A zero position is treated as "nothing cached" and replaced by the local offset (1,
            // 5, 0). A tangent deliberately placed on the point itself is therefore moved.
            if (pos == Vector3.zero) {
                sHandle.startTangent.localPosition = Vector3.up * 5 + Vector3.right * 1;
            }
            else {
                sHandle.startTangent.localPosition = pos;
            }

            sHandle.start = sHandle.startTangent.localPosition;
        }
    }

    /// <summary>
    /// Creates two handles defining to define the curve for a bezier 
    /// curve. This function will not execute if it is the last point in the 
    /// Bezier curve (since a subsequent point is needed to define handles).
    /// </summary>
    /// <param name="pos"></param>
    public void AddEndHandle(Vector3 pos) {
        var sHandle = GetHandle();
        if (sHandle.endTangent == null && !IsFirst) {
            GameObject handleObj = new GameObject("EndHandle_" + this.name);
            handleObj.transform.parent = this.transform;
            BezierHelper helper = handleObj.AddComponent<BezierHelper>();
            helper.ID = sHandle.ID;
            sHandle.endTangent = handleObj.transform;
            if (pos == Vector3.zero) {
                // Mirrors the start handle default: local offset (-1, 5, 0).
                sHandle.endTangent.localPosition = Vector3.up * 5 - Vector3.right * 1;
            }
            else {
                sHandle.endTangent.localPosition = pos;
            }

            sHandle.end = sHandle.endTangent.localPosition;
        }
    }

    public void RemoveStartHandle() {
        var sHandle = GetHandle();
        // The field is not cleared here. After destruction, Unity's null check reports it as null,
        // so AddStartHandle can create it again.
        if (sHandle.startTangent) {
            DestroyImmediate(sHandle.startTangent.gameObject);
        }
    }

    public void RemoveEndHandle() {
        var sHandle = GetHandle();
        if (sHandle.endTangent) {
            DestroyImmediate(sHandle.endTangent.gameObject);
        }
    }

    /// <summary>
    /// This whole function exists to create the bezier points of one point to the next
    /// </summary>
    /// <param name="endPoint"></param>
    /// <param name="endHandle"></param>
    /// <returns></returns>
    public Vector3[] GetBezierPoints(Vector3 endPoint, Vector3 endHandle) {
        //1. Get the amount of points that need to be smoothed,  increase
        // for a smoother curve.
        float amount;
        // Get the bezier hlper
        var pHandle = GetHandle();
        // Samples t = 1/n, 2/n, and so on up to about 1, so the start point (t = 0) is never
        // included. With Smoothness 20 that is t = 0.05, 0.10, up to 1.0. A Smoothness of zero or
        // less yields an empty array.
        amount = 1.0f / pHandle.Smoothness;
        float value = amount;
        Vector3 point;
        List<Vector3> points = new List<Vector3>();

        // create the bezier points
        for (int i = pHandle.Smoothness; i > 0; i--) {
            //B(t) = (1-t)^3P0 + 3(1-t)^2tP1 +3(1-t)t^2P2 + t^2P3, 0<=t<=1
            // For the specifc Point
            point = Pow((1 - value), 3) * this.transform.position
                    + 3 * Pow((1 - value), 2) * value * pHandle.startTangent.position // the tag
                    + 3 * (1 - value) * Pow(value, 2) * endHandle
                    + Pow(value, 3) * endPoint;
            points.Add(point);
            value += amount;
        }

        return points.ToArray();
    }

    /// <summary>
    /// Draws Length - 1 segments. A null array or one with a single point draws nothing.
    /// </summary>
    public static void DrawBezier(Vector3[] bezierPoints) {
        // puts a line from one point to the other.
        if (bezierPoints != null) {
            for (int i = 0; i < bezierPoints.Length; i++) {
                if (i != bezierPoints.Length - 1) {
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(bezierPoints[i], bezierPoints[i + 1]);
                }
            }
        }
    }

    /// <summary>
    /// Run this before AddStartHandle or AddEndHandle so their first and last guards are current.
    /// </summary>
    public void CheckForFirstOrLast() {
        // Call the corresponding helper functions. 
        IsFirstPoint();
        IsLastPoint();
    }
    // Utility functions
    private float Pow(float a, float b) {
        float value = a;
        for (int i = 1; i < b; i++) {
            value *= a;
        }

        return value;
    }

    private void IsLastPoint() {
        // get all the points in the platfom cool features are always a pickup for me :)
        PlatformBuilder platformPointer = GetRootTransform().GetComponent<PlatformBuilder>();
        List<GameObject> points = platformPointer.GetIndividualPoints();
        // This point must be in the list. If IndexOf returns -1, the indexer throws.
        IsLast = points[points.IndexOf(this.gameObject)] == points[points.Count - 1];
    }

    private void IsFirstPoint() {
        // get all the points in the platfom 
        PlatformBuilder platformPointer = GetRootTransform().GetComponent<PlatformBuilder>();
        List<GameObject> points = platformPointer.GetIndividualPoints();
        // If this point is not in the list, IndexOf returns -1 and IsFirst is false.
        IsFirst = points.IndexOf(this.gameObject) == 0;
    }

    public Transform GetRootTransform() {
        // Get the first transform that is closest to the topmost transform.
        var parentTransform = this.transform.parent;
        // scan through the parents clear
        while (parentTransform != this.gameObject.transform.root) {
            var platform = parentTransform.gameObject.GetComponent<PlatformBuilder>();
            // if there is a specific platform builder on the gameobject that is if it is the parent of all points add and break
            if (platform != null) break;
            // else continue
            parentTransform = parentTransform.parent;
        }

        return parentTransform;
    }
}
