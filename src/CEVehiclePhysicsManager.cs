using UnityEngine;

/// <summary>
/// The road layer the cars raycast against, and the surface type of each road material.
/// </summary>
public class CEVehiclePhysicsManager : Singleton<CEVehiclePhysicsManager>
{
	[SerializeField]
	private int m_roadLayer;

	[SerializeField]
	private CEFieldType[] m_fieldTypes;

	public int RoadLayer
	{
		get { return m_roadLayer; }
	}

	public override void InitializeComponent()
	{
		//Nothing
	}

	/// <summary>
	/// Returns null when no surface type is made of that material.
	/// </summary>
	public CEFieldType GetFieldFromMaterial(PhysicMaterial material)
	{
		for(int i = 0; i < m_fieldTypes.Length; i++)
		{
			if(m_fieldTypes[i].material == material)
			{
				return m_fieldTypes[i];
			}
		}
		return null;
	}
}
