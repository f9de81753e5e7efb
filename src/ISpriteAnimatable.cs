/// <summary>
/// Animatables are chained through prev and next. StepAnim returning true tells the owner the
/// animation has finished.
/// </summary>
public interface ISpriteAnimatable
{
	/**
	 * advances the animation by the elapsed time
	 * @param float time: elapsed time in seconds
	 * @returns bool: true if the animation is complete. false otherwise.
	 */
	bool StepAnim(float time);
	
	/** Get/Set the ISpriteAnimatable before this one in the chain. */
	ISpriteAnimatable prev { get; set; }
	
	/** Get/Set the ISpriteAnimatable after this one in the chain. */
	ISpriteAnimatable next { get; set; }
		
}
