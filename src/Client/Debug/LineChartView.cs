/*
 * Draws a line chart from Vector2 samples on a graph component whose own updates are switched off,
 * so it redraws only when new data arrives. It can optionally rescale y values into the range set
 * by _minValue and _maxValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Debug
{
	public sealed class LineChartView : Aftermath.Client.Views.Charts.ChartView<Vector2>
	{
		[SerializeField]
		private WMG_Series _wmgSeries;

		[SerializeField]
		private WMG_Axis_Graph _graph;
		
		[SerializeField]
		private bool _normalized;

		[SerializeField]
		private float _minValue;

		[SerializeField]
		private float _maxValue;

		private void Awake()
		{
			// With automatic updates off, the graph changes only through Refresh in OnDataUpdated.
			_graph.ShouldUpdate = false;
		}

		protected override void OnDataUpdated(IEnumerable<Vector2> samples)
		{
			// The series is rebuilt from the full sample set on each update, not appended to.
			_wmgSeries.pointValues.Clear();
			if (!_normalized)
			{
				_wmgSeries.pointValues.AddRange(samples);
			}
			else
			{
				_normalizedValues.Clear();
				foreach (var sample in samples)
				{
					// x is kept and only y is rescaled; with min 0, max 120 and y 60 the plotted
					// value is 0.5.
					_normalizedValues.Add(new Vector2(sample.x, GetNormalized(sample.y)));
				}
				_wmgSeries.pointValues.AddRange(_normalizedValues);
			}
			_graph.Refresh();
		}
		
		/// <summary>
		/// Reused between updates so normalizing does not allocate a new list each time.
		/// </summary>
		private readonly List<Vector2> _normalizedValues = new List<Vector2>();

		private float GetNormalized(float value)
		{
			return ((value - _minValue) / (_maxValue - _minValue));
		}
	}
}
