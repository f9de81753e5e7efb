using UnityEngine;

/// <summary>
/// Where the track's prefabs are, and the level's start: the track loads as this manager wakes.
/// </summary>
public class CEGameManager : Singleton<CEGameManager>
{
	public string m_pathToTrackPartsPrefab;
	public string m_pathToTrackStartingLine;
	public bool m_mustCheckWaterMeshes;

	/// <summary>
	/// One per track, indexed like CESceneManager's track index.
	/// </summary>
	[SerializeField]
	private CELevelInfo[] m_levelsInfo;

	public override void InitializeComponent()
	{
		TGTrackContainer.Instance.LoadTrack();
	}

	public CELevelInfo GetCurrentLevelInfo()
	{
		return m_levelsInfo[CESceneManager.Instance.GetTrackIdx()];
	}
}
