// Stand-in for Graph Maker (the WMG_ classes that the scripts call). It draws nothing: the graphs
// hold the values that the scripts set, and the host shows them.
using System.Collections.Generic;
using UnityEngine;

public class WMG_Axis_Graph : MonoBehaviour
{
    public enum orientationTypes { vertical, horizontal }

    public orientationTypes orientationType;
    public List<GameObject> lineSeries = new List<GameObject>();

    // Graph Maker lays out and draws the graph here; with nothing to draw there is nothing to do.
    public void Init()
    {
    }

    public void Refresh()
    {
    }
}

public class WMG_Series : MonoBehaviour
{
    public List<Vector2> pointValues = new List<Vector2>();
    public GameObject areaShadingParent;
}

public class WMG_Pie_Graph : MonoBehaviour
{
    public List<float> sliceValues = new List<float>();
}

public class WMG_Node : MonoBehaviour
{
}

public class WMG_Link : MonoBehaviour
{
}
