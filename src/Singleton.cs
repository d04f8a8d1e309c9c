using UnityEngine;

/// <summary>
/// Instance finds the active T in the scene, else creates a GameObject with a T. The object is not
/// kept across scene loads, so each scene gets its own instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType<T>();
				if (!instance)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
