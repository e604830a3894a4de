// Stand-in for the Unity engine (Rigidbody, Renderer, Material, Camera, PlayableDirector, Resources,
// JsonUtility): not Unity's code. Nothing is rendered or simulated; these hold the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Each type keeps only the values set on it, and Resources reads text data files from the
	/// folder beside the build.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, while Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Material(Shader shader) { name = shader?.name ?? ""; }

		public Material(Material source)
		{
			name = source.name;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}

		public string[] shaderKeywords => m_Keywords.OrderBy(k => k).ToArray();
		public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
		public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
		public void SetFloat(string property, float value) => m_Floats[property] = value;
		public float GetFloat(string property) => m_Floats.TryGetValue(property, out var v) ? v : 0f;
		public void SetColor(string property, Color value) => m_Colors[property] = value;
		public Color GetColor(string property) => m_Colors.TryGetValue(property, out var v) ? v : Color.clear;
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		/// <summary>
		/// The getter copies only the array, so changes reach the shared materials, unlike Unity,
		/// which gives copies owned by the renderer.
		/// </summary>
		public Material[] materials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }
		public Material[] sharedMaterials => (Material[])m_Materials.Clone();
		public Material material { get => m_Materials.FirstOrDefault(); set => m_Materials = new[] { value }; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera of an active object.</summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The folder of data files: src/Resources, copied beside the build.</summary>
		public static string directory = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// A TextAsset from the data file at path (no extension), else null; any other asset, which
		/// this project has no art for, is a blank placeholder named after the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			var name = Path.GetFileName(path);
			if (typeof(T) == typeof(TextAsset)) {
				var folder = Path.Combine(directory, Path.GetDirectoryName(path) ?? "");
				var file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
				return file == null ? null : (T)(Object)new TextAsset { name = name, text = File.ReadAllText(file) };
			}
			// A path with no asset still gives a placeholder here, while Unity gives null.
			if (typeof(T) == typeof(GameObject)) {
				var go = new GameObject(name) { m_IsAsset = true };
				return (T)(Object)go;
			}
			if (typeof(T) == typeof(Material)) {
				return (T)(Object)new Material((Shader)null) { name = name };
			}
			if (typeof(T) == typeof(AudioClip)) {
				return (T)(Object)AudioClip.Create(name, AudioClip.BlankFrequency, 1, AudioClip.BlankFrequency, false);
			}
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = name;
			return asset;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
	}
}

namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour { }
}
