// Stand-in for the third-party dissolve shader asset (AmazingAssets.AdvancedDissolve): not the asset's
// code. Keywords are set on the materials; a geometric cutout controller gives its materials its height.
using System;
using UnityEngine;

namespace AmazingAssets.AdvancedDissolve
{
	public class AdvancedDissolveController : MonoBehaviour
	{
		public Material[] materials = new Material[0];
	}

	public class AdvancedDissolveGeometricCutoutController : AdvancedDissolveController
	{
		void Update()
		{
			foreach (var material in materials) {
				material?.SetFloat("_AdvancedDissolveCutoutGeometricPositionY", transform.position.y);
			}
		}
	}

	public static class AdvancedDissolveKeywords
	{
		public enum State { Disabled, Enabled }

		public enum CutoutGeometricType { None, Plane }

		public enum EdgeBaseSource { None, CutoutGeometric }

		public static void SetKeyword(Material material, State value, bool on) => Set(material, value, on);
		public static void SetKeyword(Material material, CutoutGeometricType value, bool on) => Set(material, value, on);
		public static void SetKeyword(Material material, EdgeBaseSource value, bool on) => Set(material, value, on);

		/// <summary>The keywords of one enum exclude each other: turning one on turns the rest off.</summary>
		static void Set(Material material, Enum value, bool on)
		{
			foreach (Enum other in Enum.GetValues(value.GetType())) {
				material.DisableKeyword(Keyword(other));
			}
			if (on) {
				material.EnableKeyword(Keyword(value));
			}
		}

		static string Keyword(Enum value) => $"_AD_{value.GetType().Name}_{value}".ToUpperInvariant();
	}
}
