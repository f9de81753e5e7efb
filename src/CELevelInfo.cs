using System;

[Serializable]
public class CELevelInfo
{
	/// <summary>
	/// Resources path of the texture for the track's scenery.
	/// </summary>
	public string environmentTexturesToLoad;
}
