using UnityEngine;

/// <summary>
/// The scenery a track piece carries: four parallel arrays, one entry per scenery object, the
/// index naming a CEResourceDictionnary resource.
/// </summary>
public class TGITrackPart : MonoBehaviour
{
	public int[] m_assetsIdx;
	public Vector3[] m_assetsLocalScales;
	public Quaternion[] m_assetsLocalRotations;
	public Vector3[] m_assetsLocalPositions;
}
