using UnityEngine;

/// <summary>
/// Has no members of its own; only its type can be looked up.
/// </summary>
public class CEVehicle : MonoBehaviour
{
}
