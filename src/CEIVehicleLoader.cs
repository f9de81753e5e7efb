using UnityEngine;

/// <summary>
/// Starts the cars once the track is built.
/// </summary>
public class CEIVehicleLoader : Singleton<CEIVehicleLoader>
{
	public override void InitializeComponent()
	{
		//Nothing
	}

	/// <summary>
	/// Puts each car of the scene on the next slot of the track's starting line and starts it.
	/// </summary>
	public void OnTrackLoaded(int trackIdx)
	{
		Transform slots = TGTrackContainer.Instance.m_startingPositions.transform;
		CEIVehicleBehaviour[] vehicles = FindObjectsOfType<CEIVehicleBehaviour>();
		for(int i = 0; i < vehicles.Length; i++)
		{
			Transform slot = slots.GetChild(i);
			Transform vehicleTransform = vehicles[i].transform;
			vehicleTransform.position = slot.position;
			vehicleTransform.rotation = slot.rotation;
			vehicles[i].m_drivingState = CEIVehicleBehaviour.DrivingState.DRIVE;
		}
	}
}
