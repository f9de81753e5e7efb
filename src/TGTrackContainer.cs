/*
 * Holds references to a track's checkpoints, pathfinding map, generated track, starting positions
 * and collectibles manager. LoadTrack builds the generated track's tiles first and then loads
 * collectible prefabs.
 */
using UnityEngine;
public class TGTrackContainer : Singleton<TGTrackContainer> 
{
    public CECheckpointsContainer m_checkPointContainer;
    public CEIPathfindinMap m_pathfindingMap;
    public TGRuntimeGeneratedTrack m_generatedTrack;
    public CEStartingPositionsContainer m_startingPositions;

    public CECollectiblesManager m_collectiblesManager;

    public override void InitializeComponent()
    {
    }

    /// <summary>
    /// Clears three of the references; m_generatedTrack and m_collectiblesManager stay set.
    /// </summary>
    void OnDestroy()
    {
		m_checkPointContainer = null;
		m_pathfindingMap = null;
		m_startingPositions = null;
    }

    public void LoadTrack()
    {
   		// A missing generated track only logs a warning; collectibles still load afterwards.
   		if(m_generatedTrack == null)
   		{
   			Debug.LogWarning("Track not prepared for game");
   		}
   		else
	    {
	        m_generatedTrack.LoadTrackTiles();
	    }

        if(m_collectiblesManager != null)
        {
            m_collectiblesManager.LoadCollectiblePrefabs();
        }
    }
}
