/*
 * Shows a plane-cutout dissolve on character 1. Once the loader is ready and the model has loaded,
 * the Hito and Oni models get private copies of their materials. Each set is switched to dissolve
 * mode and added to its own controller: m_Controller1 for Hito, m_Controller2 for Oni. Update then
 * slides both controllers up and down together.
 */
using UnityEngine;
using AmazingAssets.AdvancedDissolve;
using System.Collections.Generic;
using System.Collections;

public class dradenex_test_chara : MonoBehaviour
{
	[SerializeField]
	private AdvancedDissolveGeometricCutoutController m_Controller1;
	[SerializeField]
	private AdvancedDissolveGeometricCutoutController m_Controller2;

	private	List<Material>	m_MatListHito;
	private	List<Material>	m_MatListOni;


	private float m_Timer;


	private IEnumerator Start()
	{
		var cloader = CharacterLoader.CreateInstance(null);
		yield return cloader.CoWaitForReady();
		cloader.LoadAsync(CharacterSlot.Player1, 1, null, _model =>
		{
			m_MatListHito = CloneMaterial(_model.HitoModel);
			m_MatListOni = CloneMaterial(_model.OniModel);

			SetDissolve(m_MatListHito, m_Controller1);
			SetDissolve(m_MatListOni, m_Controller2);
		});
	}

	/// <summary>
	/// Replaces every material slot, on MeshRenderers and then on SkinnedMeshRenderers, with an
	/// Instantiate copy, so dissolve settings touch only these copies. The returned list holds the
	/// copies in that order.
	/// </summary>
	private	List<Material>	CloneMaterial(GameObject obj)
	{
		var matList = new List<Material>();

		{
			Renderer[] renders = obj.GetComponentsInChildren<MeshRenderer>();
			foreach( Renderer render in renders ) {
				var materials = render.sharedMaterials;
				var array = new Material[materials.Length];
				for (var i = 0; i < materials.Length; ++i)
				{
					array[i] = Instantiate(materials[i]);
					matList.Add(array[i]);
				}
				render.materials = array;
			}
		}

		{
			Renderer[] renders = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach( Renderer render in renders ) {
				var materials = render.sharedMaterials;
				var array = new Material[materials.Length];
				for (var i = 0; i < materials.Length; ++i)
				{
					array[i] = Instantiate(materials[i]);
					matList.Add(array[i]);
				}
				render.materials = array;
			}
		}

		return matList;
	}

	private void SetDissolve(List<Material> matList, AdvancedDissolveController controller)
	{
		foreach(var mat in matList)
		{
			AdvancedDissolveKeywords.SetKeyword(mat, AdvancedDissolveKeywords.State.Enabled, true);
			AdvancedDissolveKeywords.SetKeyword(mat, AdvancedDissolveKeywords.CutoutGeometricType.Plane, true);
			AdvancedDissolveKeywords.SetKeyword(mat, AdvancedDissolveKeywords.EdgeBaseSource.CutoutGeometric, true);
			mat.SetFloat("_AdvancedDissolveEdgeBaseShape", 1.0f);
			mat.SetColor("_AdvancedDissolveEdgeBaseColor", Color.yellow);
		}

		// The controller's material list becomes the new copies followed by whatever it held
		// before.
		var materials = new List<Material>(matList);
		foreach(var mat in controller.materials)
		{
			materials.Add(mat);
		}
		controller.materials = materials.ToArray();
	}

	private void Update()
	{
		m_Timer += 0.4f * Time.deltaTime;

		// The timer grows 0.4 per second and PingPong folds it into 0 to 1.3, so 1.5 gives 1.1 and
		// one full rise and fall takes 6.5 seconds.
		var pos = Mathf.PingPong(m_Timer, 1.3f);

		var vec = new Vector3(0f, pos, 0f);
		m_Controller1.transform.localPosition = vec;
		m_Controller2.transform.localPosition = vec;
	}
}
