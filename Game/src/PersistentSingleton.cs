using UnityEngine;

/// <summary>
/// One instance of T for the whole game: made on a new object kept across scene loads when there is
/// none yet.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
