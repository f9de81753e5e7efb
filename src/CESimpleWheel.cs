using UnityEngine;

/// <summary>
/// Adds a sphere collider and its transform to the base wheel.
/// </summary>
public class CESimpleWheel : CENoColliderWheel
{
	public SphereCollider simpleCollider;
	public Transform colliderTransform;
}
