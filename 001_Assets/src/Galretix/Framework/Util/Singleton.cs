using UnityEngine;

namespace Galretix.Framework.Util {
	/// <summary>
	/// A MonoBehaviour with one instance: Instance finds the one in the scene or makes one on a new
	/// GameObject named after T, keeps it across scenes, and makes it again once it has been destroyed.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();
					if (instance == null) {
						// Made inactive so that Instance already answers while T's Awake runs.
						GameObject holder = new GameObject(typeof(T).Name);
						holder.SetActive(false);
						instance = holder.AddComponent<T>();
						DontDestroyOnLoad(holder);
						holder.SetActive(true);
					}
					else {
						DontDestroyOnLoad(instance.gameObject);
					}
				}
				return instance;
			}
		}
	}
}
