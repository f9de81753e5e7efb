using UnityEngine;

public class CEMeshMergeManager : Singleton<CEMeshMergeManager>
{
	public override void InitializeComponent()
	{
		//Nothing
	}

	/// <summary>
	/// Hands the whole tree under root to Unity's static batching in one call.
	/// </summary>
	public void SetStaticBatchingRoot(GameObject root)
	{
		StaticBatchingUtility.Combine(root);
	}
}
