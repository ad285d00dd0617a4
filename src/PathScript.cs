/*
 * Publishes its list of splines through the static Instance set in Awake. This class never reads
 * the two flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathScript : MonoBehaviour
{
    public List<Spline> Interfaces;
    public bool AddSpline;
    public bool AddSplineItem;

    public static PathScript Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }
}
