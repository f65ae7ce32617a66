using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T instance;

	/// <summary>
	/// The one T in the scene, found when first asked for.
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = (T) FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
