/*
 * Fades a mesh in and out by animating per-vertex alpha. Awake builds a second mesh holding the
 * vertex positions, triangles and white colors, then attaches it as the renderer's additional
 * vertex stream, leaving the shared mesh untouched. Play, Pause and Stop move a start time
 * measured in real time, and Update writes the curve's alpha at the elapsed time into every vertex
 * color until the curve ends.
 */
using UnityEngine;
using Assets.Aftermath.Code.Graphics;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class VertexStreamAnimation : MonoBehaviour
{
	/// <summary>
	/// The default raises alpha from 0 to 1 at half a second and back to 0 at one second.
	/// </summary>
	[SerializeField]
	private AnimationCurve _transparency = new AnimationCurve(
		new Keyframe(0.0f, 0.0f),
		new Keyframe(0.5f, 1.0f),
		new Keyframe(1.0f, 0.0f));

    private Mesh _vertexStream = null;
	private MeshFilter _meshFilter = null;
	private MeshRenderer _meshRenderer = null;
	private Color[] _colors = null;
	private float? _startTime = null;
	private float? _pauseTime = null;

	private void Awake()
	{
		_meshFilter = GetComponent<MeshFilter>();
		_meshRenderer = GetComponent<MeshRenderer>();

		if (_meshFilter.sharedMesh)
		{
			_vertexStream = new Mesh
			{
				vertices = _meshFilter.sharedMesh.vertices
			};

			_colors = new Color[_meshFilter.sharedMesh.vertices.Length];
			var color = Color.white;
			for (var i = 0; i < _colors.Length; i++)
			{
				_colors[i] = color;
			}
			_vertexStream.colors = _colors;

			_vertexStream.triangles = _meshFilter.sharedMesh.triangles;
			_meshRenderer.additionalVertexStreams = _vertexStream;
		}
	}

    private void Update()
    {
		if (_vertexStream && _startTime.HasValue)
		{
			// realtimeSinceStartup ignores Time.timeScale, so the fade runs even when game time is
			// paused.
			var time = Time.realtimeSinceStartup - _startTime.Value;
			var transparency = _transparency.Evaluate(time);

			var color = Color.white;
			for (var i = 0; i < _colors.Length; i++)
			{
				color = _colors[i];
				color.a = transparency;
				_colors[i] = color;
			}

			_vertexStream.colors = _colors;
			// Passing false keeps the mesh data readable so the colors can be rewritten next
			// frame.
			_vertexStream.UploadMeshData(false);

			if (time > _transparency.GetEndTime())
			{
				_startTime = null;
			}
		}
    }

	public void Play()
	{
		if (!_startTime.HasValue)
		{
			if (_pauseTime.HasValue)
			{
				// Resuming shifts the start back by the elapsed time saved in Pause, so playback
				// continues where it stopped.
				_startTime = Time.realtimeSinceStartup - _pauseTime.Value;
				_pauseTime = null;
				Update();
			}
			else
			{
				_startTime = Time.realtimeSinceStartup;
                Update();
			}
		}
	}

	public void Pause()
	{
		if (_startTime.HasValue && !_pauseTime.HasValue)
		{
			_pauseTime = Time.realtimeSinceStartup - _startTime.Value;
			_startTime = null;
		}
	}

	public void Stop()
	{
        // Places the start a full curve duration in the past so the immediate Update writes the
        // end alpha for a curve starting at 0, which is 0 at time 1 with the default; playback
        // clears on a later Update once elapsed time exceeds the end.
        _startTime = Time.realtimeSinceStartup - (_transparency.GetEndTime() - _transparency.GetStartTime());
        Update();
    }
}
