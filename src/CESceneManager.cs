using UnityEngine;

public class CESceneManager : Singleton<CESceneManager>
{
	[SerializeField]
	private int m_trackIdx;

	public override void InitializeComponent()
	{
		//Nothing
	}

	/// <summary>
	/// Only reads the serialized value; nothing in this class writes it.
	/// </summary>
	public int GetTrackIdx()
	{
		return m_trackIdx;
	}
}
