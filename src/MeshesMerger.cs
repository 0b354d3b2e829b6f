/*
 * Holds Inspector-editable settings: a list of transforms, unwrapping parameters whose Range
 * attributes bound the sliders, such as gridSize 1 to 8, and two constant thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeshesMerger : MonoBehaviour {

	public List<Transform> transformsToMerge;
	public bool customizeUnwrapping = false;
	[Range(1, 8)]
	public int gridSize = 8;
	[Range(0, 180)]
	public float hardAngle = 88;
	[Range(0.001f, 0.999f)]
	public float packMargin = 0.001f;
	[Range(0, 1)]
	public float angleError = 0.01f;
	[Range(0, 1)]
	public float areaError = 0.01f;

	const float VertexMergeSqrDistanceThreshold = 0.000001f;
	const float NormalMergeDotThreshold = 0.9999f;
}
