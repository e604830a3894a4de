using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance: the one in the scene, else a new GameObject holding it.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	static T s_Instance;

	public static T Instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType<T>();
			}
			if (s_Instance == null) {
				s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_Instance;
		}
	}
}
