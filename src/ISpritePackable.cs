using UnityEngine;

/**
 * An interface for classes that can be packed into a sprite sheet.
 */
public interface ISpritePackable
{
	/// <summary>
	/// The object the packable is attached to, used when packing sprites into a sheet.
	/// </summary>
	GameObject gameObject { get; }
	
	/**
	 * Get/Set the texture animation data used by this sprite packable.
	 */
	TextureAnim[] States { get; set; }
	
	/**
	 * Get the anchoring setting on this sprite (bottom left, center, etc)
	 */
	SpriteRoot.ANCHOR_METHOD Anchor { get; }
	
	/**
	 * Set/Get the color of this sprite packable (for tinting)
	 */
	Color Color { get; set; }
	
	/**
	 * This flag indicates whether or not it is safe to modify the texture coordinates
	 * of this SpritePackable's states' tiles.
	 */ 
	bool SupportsArbitraryAnimations { get; }
}
