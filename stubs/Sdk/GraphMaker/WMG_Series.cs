// Stand-in for Graph Maker's WMG_Series: one line series of a graph, holding its points.
using System.Collections.Generic;
using UnityEngine;

public class WMG_Series : MonoBehaviour
{
    public List<Vector2> pointValues = new List<Vector2>();
}
