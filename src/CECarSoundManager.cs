using UnityEngine;

public class CECarSoundManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource m_skidSource;

	/// <summary>
	/// Plays the skid sound at the given volume, or stops it.
	/// </summary>
	public void Skid(bool isSkidding, float intensity)
	{
		if(isSkidding)
		{
			m_skidSource.volume = intensity;
			if(!m_skidSource.isPlaying)
			{
				m_skidSource.Play();
			}
		}
		else
		{
			m_skidSource.Stop();
		}
	}
}
