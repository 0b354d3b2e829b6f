// Stand-in for Graph Maker's WMG_Axis_Graph: a graph with axes. It draws nothing; Refresh fits the
// axis ranges to the points of the series under it.
using UnityEngine;

public class WMG_Axis_Graph : MonoBehaviour
{
    public bool ShouldUpdate = true;

    public float xAxisMinValue;
    public float xAxisMaxValue;
    public float yAxisMinValue;
    public float yAxisMaxValue;

    private void Update()
    {
        if (ShouldUpdate)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        var any = false;
        foreach (var series in GetComponentsInChildren<WMG_Series>(true))
        {
            foreach (var point in series.pointValues)
            {
                if (!any)
                {
                    xAxisMinValue = xAxisMaxValue = point.x;
                    yAxisMinValue = yAxisMaxValue = point.y;
                    any = true;
                    continue;
                }
                xAxisMinValue = Mathf.Min(xAxisMinValue, point.x);
                xAxisMaxValue = Mathf.Max(xAxisMaxValue, point.x);
                yAxisMinValue = Mathf.Min(yAxisMinValue, point.y);
                yAxisMaxValue = Mathf.Max(yAxisMaxValue, point.y);
            }
        }
    }
}
