using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's assets by their path under Resources; a load ends on a later frame.
/// </summary>
public static class ContentsAssetLoader
{
	public class Loader<T> : CustomYieldInstruction where T : Object
	{
		readonly string m_Path;
		readonly int m_Frame;
		T m_Resource;

		public Loader(string path)
		{
			m_Path = path;
			m_Frame = Time.frameCount;
		}

		/// <summary>
		/// The asset, once the load has ended.
		/// </summary>
		public T resource => keepWaiting ? null : m_Resource;

		public override bool keepWaiting {
			get {
				if (Time.frameCount <= m_Frame) {
					return true;
				}
				if (m_Resource == null) {
					var extension = Path.GetExtension(m_Path);
					m_Resource = Resources.Load<T>(m_Path.Substring(0, m_Path.Length - extension.Length));
				}
				return false;
			}
		}
	}

	public static Loader<T> LoadSystemAsset<T>(string path) where T : Object
	{
		return new Loader<T>(path);
	}
}
