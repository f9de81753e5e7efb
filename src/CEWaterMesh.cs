using UnityEngine;

/// <summary>
/// The water of a track piece, which the track flips and turns so its normals and texture match
/// the piece before it.
/// </summary>
public class CEWaterMesh : MonoBehaviour
{
	public Transform m_waterMeshRoot;
	public bool m_isStraight;
}
