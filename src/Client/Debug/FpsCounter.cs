using UnityEngine;
using Zenject;

namespace Aftermath.Client.Debug
{
	/// <summary>
	/// Average frame rate over UpdateInterval seconds of scaled time. Fps stays 0 until the first
	/// interval ends.
	/// </summary>
	public class FpsCounter : ITickable, IFpsCounter
	{
		public float UpdateInterval;
		public float Fps { get; private set; }
		private float _accum; // FPS accumulated over the interval
		private int _frames; // Frames drawn over the interval
		private float _timeleft; // Left time for current interval

		public FpsCounter(float updateInterval)
		{
			UpdateInterval = updateInterval;
		}

		void ITickable.Tick()
		{
			_timeleft -= Time.deltaTime;
			// Each frame adds its own instantaneous rate. For example, 60 fps, 50 fps and 40 fps
			// frames average to 50.
			_accum += Time.timeScale / Time.deltaTime;
			++_frames;

			// _timeleft starts at 0, so the first tick already publishes a one-frame value.
			if (!(_timeleft <= 0f))
			{
				return;
			}

			Fps = _accum / _frames;
			_timeleft = UpdateInterval;
			_accum = 0f;
			_frames = 0;
		}
	}
}
