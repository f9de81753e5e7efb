/*
 * Bundles throttle, steering, braking and reversing inputs as plain public fields.
 */
using UnityEngine;

public class CECarCommand
{
    public float throttle;
    public float steer;
    public bool isBraking;
    public bool isMovingBack;
}
