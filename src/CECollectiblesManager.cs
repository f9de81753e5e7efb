using UnityEngine;

public class CECollectiblesManager : MonoBehaviour
{
	[SerializeField]
	private string m_collectiblesPath;

	[SerializeField]
	private string[] m_collectiblesNames;

	private GameObject[] m_collectiblePrefabs;

	/// <summary>
	/// Loads each collectible prefab from m_collectiblesPath followed by its name.
	/// </summary>
	public void LoadCollectiblePrefabs()
	{
		m_collectiblePrefabs = new GameObject[m_collectiblesNames.Length];
		for(int i = 0; i < m_collectiblesNames.Length; i++)
		{
			m_collectiblePrefabs[i] = Resources.Load(m_collectiblesPath + m_collectiblesNames[i]) as GameObject;
		}
	}
}
