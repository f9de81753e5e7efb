using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the track from three parallel arrays indexed by tile; m_tilesRotation and m_tilesNumber
/// must be at least as long as m_tilesPositions.
/// </summary>
public class TGRuntimeGeneratedTrack : Singleton<TGRuntimeGeneratedTrack> 
{
	public override void InitializeComponent()
	{
		//Nothing
	}

	public Vector3[]m_tilesPositions;
	public Quaternion[] m_tilesRotation;
	public int[] m_tilesNumber;

	public Vector3 m_startingLinePosition;
	public Quaternion m_startingLineRotation;

	public void LoadTrackTiles()
	{
		// Cache of prefabs keyed by tile number, so each prefab is loaded once however many times
		// it repeats.
		List<int> loadedTiles = new List<int>();
		List<GameObject> loadedTilesGO = new List<GameObject>();

		string tilesPath = CEGameManager.Instance.m_pathToTrackPartsPrefab;

		Transform trackTransform = transform;

		//Assets for the general environment
		CEResourceDictionnary resDictionary = CEResourceDictionnary.Instance;
		// Scenery prefab cache indexed like m_resourcesNames; a null slot means not loaded yet.
		GameObject[] resourcesGO = new GameObject[resDictionary.m_resourcesNames.Length];

		//Get tiles
		TGTilesDictionnary tilesDict = TGTilesDictionnary.Instance;

		//Preparing the texture
		Material mainMaterial = null;

		Transform lastTileTransform = null;

		bool mustCheckWaterMeshes = CEGameManager.Instance.m_mustCheckWaterMeshes;

		//Tells if the water meshes are currently inverted
		bool mustInverseWaterMeshes = false;

		for(int i = 0; i < m_tilesPositions.Length; i++)
		{
			int idx = loadedTiles.IndexOf(m_tilesNumber[i]);
			GameObject tileLoaded = null;
			//If the tile is already loaded
			if(idx >= 0)
			{
				tileLoaded = loadedTilesGO[idx];
			}
			else
			{
				//The tile is not loaded, so load it instantiate it
				tileLoaded = (GameObject)Resources.Load(tilesPath + "/" + tilesDict.GetTileName(m_tilesNumber[i]));
				loadedTiles.Add(m_tilesNumber[i]);
				loadedTilesGO.Add(tileLoaded);
			}	

			GameObject trackInstance = Instantiate(tileLoaded, m_tilesPositions[i], m_tilesRotation[i]) as GameObject;

			Transform trackInstanceTransform = trackInstance.transform;
			trackInstanceTransform.parent = trackTransform;

			//If we are on low quality, do not generate any items
			if(CEQualityManager.GetQualitySettings() > 0)
			{
				TGITrackPart trackPartInterface = trackInstance.GetComponent<TGITrackPart>();
				for(int j = 0; j < trackPartInterface.m_assetsIdx.Length; j++)
				{
					//Instantiate assets in the world
					int assetIdx = trackPartInterface.m_assetsIdx[j];

					if(resourcesGO[assetIdx] == null)
					{
						//Load
						resourcesGO[assetIdx] = (GameObject)Resources.Load(resDictionary.m_generalResourcePath + resDictionary.m_resourcesNames[assetIdx]);
					}

					GameObject goInstance = (GameObject)Instantiate(resourcesGO[assetIdx]);

					//Parent
					Transform goTransform = goInstance.transform;
					goTransform.parent = trackInstanceTransform;

					//Apply transform
					goTransform.localScale = trackPartInterface.m_assetsLocalScales[j];
					goTransform.localRotation = trackPartInterface.m_assetsLocalRotations[j];
					goTransform.localPosition = trackPartInterface.m_assetsLocalPositions[j];

					//Tries to get the texture from the first instance
					if(mainMaterial == null)
					{
						// Only the first scenery instance's shared material is kept; the texture
						// set on it later reaches every renderer sharing it.
						mainMaterial = goInstance.GetComponent<Renderer>().sharedMaterial;
					}
				}
			}
	
			//Repairing the WaterMesh Inversion
			if(mustCheckWaterMeshes && lastTileTransform != null)
			{
				//Difference of orientation between the objects
				float deltaRotation = trackInstanceTransform.localEulerAngles.y - lastTileTransform.localEulerAngles.y;
				if(deltaRotation < 0)
				{
					deltaRotation += 360;
				}
				//If approximately 180º or -180º, since I've the angle normalized it can be 180º
				//This occurs on angles: 90ºInterval <- 90ºInterval, CurveSmall <- CurveSmall and other
				if(Mathf.Approximately(deltaRotation, 180))
				{
					// A 180 turn toggles the inversion: this piece is flipped only if the previous
					// one was not.
					if(!mustInverseWaterMeshes)
					{
						// When water checks are on, every piece must carry CEWaterMesh on its
						// root, or this fails.
						CEWaterMesh wm = trackInstanceTransform.GetComponent<CEWaterMesh>();

						//Inverse the normals
						wm.m_waterMeshRoot.localScale = new Vector3(1,1,-1);

						//If the mesh is straigh, no reorientation is made
						if(!wm.m_isStraight)
						{
							//Rotates the mesh to avoid flipped texture
							wm.m_waterMeshRoot.localEulerAngles = Vector3.up * 270;
						}

						mustInverseWaterMeshes = true;
					}
					else
					{
						mustInverseWaterMeshes = false;
					}
				}
				//If approximately 0, the object may have given two 180 or -180 rotations
				else if(Mathf.Approximately(deltaRotation, 0) || Mathf.Approximately(deltaRotation, 360))
				{
					// No net turn carries the previous state over, re-flipping this piece if the
					// previous one was flipped.
					if(mustInverseWaterMeshes)
					{
						CEWaterMesh wm = trackInstanceTransform.GetComponent<CEWaterMesh>();

						//Inverse the normals
						wm.m_waterMeshRoot.localScale = new Vector3(1,1,-1);

						//If the mesh is straigh, no reorientation is made
						if(!wm.m_isStraight)
						{
							//Rotates the mesh to avoid flipped texture
							wm.m_waterMeshRoot.localEulerAngles = Vector3.up * 270;
						}

						mustInverseWaterMeshes = true;
					}
					else
					{
						mustInverseWaterMeshes = false;
					}
				}
				//Rotated by 90º
				else if(Mathf.Approximately(deltaRotation, 90))
				{
					//If not inverting yet, so invert
					if(!mustInverseWaterMeshes)
					{
						CEWaterMesh wm = trackInstanceTransform.GetComponent<CEWaterMesh>();
						//Inverse the normals and mark the flip
						wm.m_waterMeshRoot.localScale = new Vector3(1,1,-1);
						mustInverseWaterMeshes = true;
					}
					else
					{
						mustInverseWaterMeshes = false;
					}
				}
				//Rotated by 270
				else if(Mathf.Approximately(deltaRotation, 270))
				{
					//If the mesh is inverted, keep inverting
					if(mustInverseWaterMeshes)
					{
						CEWaterMesh wm = trackInstanceTransform.GetComponent<CEWaterMesh>();
						//Invert by hand
						wm.m_waterMeshRoot.localScale = new Vector3(1,1,-1);
						mustInverseWaterMeshes = true;
					}
					else
					{
						mustInverseWaterMeshes = false;
					}
				}
				else
				{
					// Any other angle resets the flag, so the next piece starts unflipped.
					mustInverseWaterMeshes = false;
				}
			}

			// Updated even when checks are off, so the delta always compares adjacent pieces.
			lastTileTransform = trackInstanceTransform;
		}

		// TGTrackContainer must sit on the same GameObject as this track.
		TGTrackContainer trackContainer = GetComponent<TGTrackContainer>();

		//Instantiate here the starting line
	    GameObject startingLinePF = Resources.Load(CEGameManager.Instance.m_pathToTrackStartingLine) as GameObject;
        GameObject startingLineGO = (GameObject)GameObject.Instantiate(startingLinePF);
        Transform startingLineTransform = startingLineGO.transform;
        startingLineTransform.parent = transform;
        startingLineTransform.localPosition = m_startingLinePosition;
        startingLineTransform.localRotation = m_startingLineRotation;

        //Set this startingLine on the Starting Position Container
        trackContainer.m_startingPositions = startingLineGO.GetComponentInChildren<CEStartingPositionsContainer>();
		
        //Since for each material would be used a diffferent texture, it is assumed for the track, there is only one material in use
        //And the main tex is set in the loading
        if(mainMaterial != null  && CEQualityManager.GetQualitySettings() > 0)
        {
        	//Load and set texture
        	string texPath = CEGameManager.Instance.GetCurrentLevelInfo().environmentTexturesToLoad;
        	mainMaterial.mainTexture = Resources.Load(texPath) as Texture2D;
        }

		//Seems fine, so we must notify the track for vehicles dynamic
		CEIVehicleLoader ivehicles = CEIVehicleLoader.Instance;
		// Vehicle loading is optional; without a loader the track still finishes.
		if(ivehicles != null)
		{
			ivehicles.OnTrackLoaded(CESceneManager.Instance.GetTrackIdx());
		}

		//For better performance, make the track static explicit
		CEMeshMergeManager meshManager = CEMeshMergeManager.Instance;
		// Runs last so every piece, scenery object and the start line are already children of the
		// batched root.
		if(meshManager == null)
		{
			StaticBatchingUtility.Combine(gameObject);
		}
		else
		{
			meshManager.SetStaticBatchingRoot(gameObject);
		}
	}

	void LoadAssets ()
	{
		
	}
}
