/*
 * Moves a cursor object with the mouse and reports pointer enter, exit and submit to VRInputModule
 * through trigger collisions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour {

		public float xSens;
		public float ySens;

		private Collider currentCollider;

        private void Update () {
			Vector3 pos = new Vector3();
			pos.x = Input.mousePosition.x * xSens;
			// Mouse position scaled by sensitivity; y is shifted down one unit, and z keeps the
			// cursor's current depth.
			pos.y = Input.mousePosition.y * ySens - 1f;
			pos.z = this.transform.position.z;
			this.transform.position = pos;
			VRInputModule.cursorPosition = this.transform.position;

			if (Input.GetMouseButtonDown(0)){
                // Submit only happens while a trigger collider is overlapping the cursor.
                if (currentCollider)
                {
					VRInputModule.PointerSubmit(currentCollider.gameObject);
				}
			}
		}

		void OnTriggerEnter(Collider other){
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}

		void OnTriggerExit(Collider other){
			VRInputModule.PointerExit(other.gameObject);
			// Any exit clears the current collider, even if another collider still overlaps.
			currentCollider = null;
		}
	}
}
