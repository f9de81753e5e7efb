using UnityEngine;

/// <summary>
/// One live instance of T in the scene, found on first use and found again once that one is
/// destroyed; null while the scene holds none.
/// </summary>
public abstract class Singleton<T> : FlashReadydMonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType<T>();
			}
			return s_instance;
		}
	}
}
