using UnityEngine;

/// <summary>
/// Vertex, UV and UV2 arrays are valid only after Init. UV2 is filled only when UseUV2 is set.
/// </summary>
public interface ISpriteMesh
{
	/** The sprite this mesh belongs to. */
	SpriteRoot sprite { get; set; }
	
	/** Read the texture used on this sprite (used for packing) */
	Texture texture { get; }
	
	/** Read the material used by this sprite. */
	Material material { get; }
	
	/** Read the vertices of this sprite after init is called. */
	Vector3[] vertices { get; }
	
	/** Read the uv's of this sprite after init is called. */
	Vector2[] uvs { get; }
	
	/** Read the uv2's of this sprite after init is called. */
	Vector2[] uvs2 { get; }
	
	/** True if we should populate uv2 */
	bool UseUV2 { get; set; }
	
	/**
	 * Initialize this sprite mesh. Call this before calling UpdateVerts, UpdateUVs, and UpdateColors manually.
	 */
	void Init();
	
	/**
	 * updates the vertice positions in the vertice array
	 */
	void UpdateVerts();
	
	/**
	 * updates the uv's in the uv array
	 */
	void UpdateUVs();
	
	/**
	 * updates the color of the mesh
	 * @param Color color: new vertexColor
	 */
	void UpdateColors(Color color);
	
	/**
	 * Hides or shows the sprite.
	 * 
	 * @param tf True to hide the sprite, false to show it.
	 */
	void Hide( bool tf );
	
	/**
	 * Check if the control is hidden vs. not-hidden.
	 */
	bool IsHidden();
}
