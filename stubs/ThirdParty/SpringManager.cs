// Stand-in for the third-party spring bone asset (Unity.Animations.SpringBones SpringManager): not the
// asset's code. The models here have no spring bones, so a step has no bone to move; isPaused holds.
using UnityEngine;

namespace Unity.Animations.SpringBones
{
	public class SpringManager : MonoBehaviour
	{
		public bool isPaused;

		/// <summary>Takes the bones' poses before a step; with no bones there is none to take.</summary>
		public void OuterPreUpdate() { }

		/// <summary>Steps the bones' dynamics; with no bones there is none to step.</summary>
		public void UpdateDynamics() { }
	}
}
