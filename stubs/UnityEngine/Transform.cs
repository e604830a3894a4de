// Stand-in for the Unity engine (Transform): not Unity's code. World values follow the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		static float Divide(float value, float by) => by == 0 ? 0 : value / by;

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var position = this.position;
			var rotation = this.rotation;
			m_Parent?.m_Children.Remove(this);
			if (parent == null && m_Parent != null) {
				gameObject.m_Scene = m_Parent.gameObject.scene;
			}
			m_Parent = parent;
			m_Parent?.m_Children.Add(this);
			// Only position and rotation are restored, so the world scale changes with the new
			// parent. Unity's worldPositionStays also keeps the world scale.
			if (worldPositionStays) {
				this.position = position;
				this.rotation = rotation;
			}
		}

		/// <summary>A child by name, or by a path "a/b" of names below this one.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/')) {
				t = t.m_Children.Find(c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}
	}
}
