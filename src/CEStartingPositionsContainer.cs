using UnityEngine;

/// <summary>
/// Its child transforms are the starting slots, in order.
/// </summary>
public class CEStartingPositionsContainer : MonoBehaviour
{
}
