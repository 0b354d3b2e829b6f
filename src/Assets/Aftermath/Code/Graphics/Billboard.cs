using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	/// <summary>
	/// Turns the object to face the same way as the main camera each LateUpdate, so a flat sprite
	/// or quad is always seen face on. With no main camera it stays as it is.
	/// </summary>
	public class Billboard : MonoBehaviour
	{
		private void LateUpdate()
		{
			var camera = Camera.main;
			if (!camera)
			{
				return;
			}

			transform.rotation = camera.transform.rotation;
		}
	}
}
