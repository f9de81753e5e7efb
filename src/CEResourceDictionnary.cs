using UnityEngine;

/// <summary>
/// Scenery prefabs, loaded from m_generalResourcePath followed by their name.
/// </summary>
public class CEResourceDictionnary : Singleton<CEResourceDictionnary>
{
	public string[] m_resourcesNames;
	public string m_generalResourcePath;

	public override void InitializeComponent()
	{
		//Nothing
	}
}
