using UnityEngine;

/**
 * Implement this interface for any GUIScreen that is rendered by its own camera.
 */
public interface IUseCamera
{
	/**
	 * Set the camera used by this script.
	 */
	void SetCamera();
	
	/**
	 * Set the camera used by this script using a given camera.
	 */
	void SetCamera( Camera c );
	
	// Accessor referring to the field in the script.
	Camera RenderCamera { get; set; }
}
