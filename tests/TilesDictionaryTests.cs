using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TilesDictionaryTests
{
	[Fact]
	public void GivesNameByNumberAndNumberByNameOrMinusOne()
	{
		GameObject go = new GameObject("TilesDictionnary");
		go.AddComponent<TGTilesDictionnary>().m_tilesName = new[] { "Straight", "Curve" };
		TGTilesDictionnary tiles = TGTilesDictionnary.Instance;
		Assert.Equal("Curve", tiles.GetTileName(1));
		Assert.Equal(0, tiles.GetTileIdx("Straight"));
		Assert.Equal(-1, tiles.GetTileIdx("Stright"));
		Object.DestroyImmediate(go);
		Assert.Null(TGTilesDictionnary.Instance);
	}
}
