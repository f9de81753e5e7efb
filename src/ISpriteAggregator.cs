using UnityEngine;

/**
 * An aggregator reads in a list of sprite frames and packs their source textures.
 */
public interface ISpriteAggregator
{
	/**
	 * Initialize the aggregator with the desired sprite frames. The texture the frames reference can be loaded using the load delegate,
	 * and the guid2Path and path2GUID may be needed to obtain the path or proper GUID of the texture, respectively.
	 */
	void Aggregate( PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid );
	
	/**
	 * A list of unique source textures whose sprites we are aggregating.
	 */
	Texture2D[] SourceTextures { get; }
	
	/**
	 * A list of sprite frames.
	 */
	CSpriteFrame[] SpriteFrames { get; }
	
	/**
	 * Returns a material with a packed version of the source textures.
	 * @errString: return a user-friendly error message in the event that we can't pack the textures for some reason.
	 */
	Material GetPackedMaterial( out string errString );
	
	/**
	 * Return the default frame.
	 */
	CSpriteFrame DefaultFrame { get; }
	
	/**
	 * Update the uv's used by the sprite.
	 */
	void SetUVs( Rect uvs );
	
	/**
	 * Return the gameObject this aggregator is attached to.
	 */
	GameObject gameObject { get; }
	
	/// <summary>
	/// True if the aggregator should keep images untrimmed when packing.
	/// </summary>
	bool DoNotTrimImages { get; }
}
