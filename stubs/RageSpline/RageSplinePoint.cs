// Stand-in for RageSplinePoint (RageSpline package): one point of a spline in the object's local
// ("point") space, its two control handles relative to it, and whether they are kept mirrored.
using System;
using UnityEngine;

[Serializable]
public class RageSplinePoint
{
    public Vector3 point;
    public Vector3 inCtrl;
    public Vector3 outCtrl;
    public bool natural;
}
