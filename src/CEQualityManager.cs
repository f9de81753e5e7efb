using UnityEngine;

public static class CEQualityManager
{
	/// <summary>
	/// The quality level the game runs at; 0 is the lowest.
	/// </summary>
	public static int GetQualitySettings()
	{
		return QualitySettings.GetQualityLevel();
	}

	public static bool IsUsingEffects()
	{
		return GetQualitySettings() > 0;
	}
}
