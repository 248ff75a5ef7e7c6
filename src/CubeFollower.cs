/*
 * Holds a spline reference in an inspector field; its per-frame Update moves nothing.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using UnityEngine;

public class CubeFollower : MonoBehaviour
{
    public Spline path; // Reference to the spline.

    void Update()
    {
       
    }
}
