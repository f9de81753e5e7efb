using UnityEngine;

/// <summary>
/// The skid marks laid on the track, kept in a ring of MAX_MARKS: the oldest mark gives way to a
/// new one. Each mark is joined to the one laid before it by the same wheel.
/// </summary>
public class CESkidmarks : Singleton<CESkidmarks>
{
	private const int MAX_MARKS = 1024;

	private struct MarkSection
	{
		public Vector3 position;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	private MarkSection[] m_marks = new MarkSection[MAX_MARKS];

	private int m_numMarks;

	public override void InitializeComponent()
	{
		//Nothing
	}

	/// <summary>
	/// Returns the new mark's index, to be handed back as lastIndex for the wheel's next mark; -1
	/// starts a new strip.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		int index = m_numMarks % MAX_MARKS;
		m_marks[index].position = pos;
		m_marks[index].normal = normal;
		m_marks[index].intensity = Mathf.Clamp01(intensity);
		m_marks[index].lastIndex = lastIndex;
		m_numMarks++;
		return index;
	}
}
