/*
 * Builds levels through LevelScene and checks the track that results: the tile dictionary, where
 * pieces, water meshes and trees land, static flags, the scenery texture, where the car starts,
 * and what LoadTrack does when the track is missing. Tiles finds the track pieces among the
 * track's children by their CEWaterMesh, so the other children, such as the starting positions,
 * are left out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : SceneTest
{
	private static Transform[] Tiles(LevelScene scene) =>
		Enumerable.Range(0, scene.Track.transform.childCount).Select(scene.Track.transform.GetChild).Where(t => t.GetComponent<CEWaterMesh>() != null).ToArray();

	[Fact]
	public void TilesDictionaryGivesNameByNumberAndNumberByNameOrMinusOne()
	{
		LevelScene.Build("box", "Straight@0", 2);
		TGTilesDictionnary tiles = TGTilesDictionnary.Instance;
		// Index 1 gives "Curve", and a misspelt name gives -1 instead of an error.
		Assert.Equal("Curve", tiles.GetTileName(1));
		Assert.Equal(0, tiles.GetTileIdx("Straight"));
		Assert.Equal(-1, tiles.GetTileIdx("Stright"));
	}

	[Fact]
	public void LevelStartBuildsTrackAndPutsCarOnStartingLine()
	{
		LevelScene scene = LevelScene.Build("box", "Straight@0,Curve@90,Straight@180", 2);
		Transform[] tiles = Tiles(scene);
		Assert.Equal(new[] { "Straight(Clone)", "Curve(Clone)", "Straight(Clone)" }, tiles.Select(t => t.name));
		for (int i = 0; i < tiles.Length; i++)
		{
			// Piece i sits at z = 10 * i and is turned by the angle given in the road string; for
			// example the third piece is at (0, 0, 20), turned 180 degrees.
			AssertNear(new Vector3(0f, 0f, 10f * i), tiles[i].position);
			Assert.Equal(90f * i, tiles[i].localEulerAngles.y, 2);
			Assert.Same(tiles[i], tiles[i].GetComponent<CEWaterMesh>().m_waterMeshRoot.parent);
		}
		// Only scenery children carry a Renderer; the second tree on the curve must sit at (-4, 0,
		// 3), be scaled by 2 and be turned 60 degrees.
		Transform[] trees = Enumerable.Range(0, tiles[1].childCount).Select(tiles[1].GetChild).Where(t => t.GetComponent<Renderer>() != null).ToArray();
		Assert.Equal(2, trees.Length);
		AssertNear(new Vector3(-4f, 0f, 3f), trees[1].localPosition);
		AssertNear(new Vector3(2f, 2f, 2f), trees[1].localScale);
		Assert.Equal(60f, trees[1].localEulerAngles.y, 2);

		CEStartingPositionsContainer slots = scene.Container.m_startingPositions;
		Assert.Same(scene.Track.transform, slots.transform.parent.parent);
		Assert.Equal("Level0", scene.SceneryMaterial.mainTexture.name);
		Assert.True(scene.Track.isStatic && trees[1].gameObject.isStatic && slots.gameObject.isStatic);
		AssertNear(slots.transform.GetChild(0).position, scene.Car.transform.position);
		Assert.Equal(CEIVehicleBehaviour.DrivingState.DRIVE, scene.Car.m_drivingState);
	}

	[Fact]
	public void WaterMeshesFollowTheTurnsBetweenPieces()
	{
		LevelScene scene = LevelScene.Build("box", "Straight@0,Curve@180,Curve@180,Straight@0,Straight@180,Straight@90,Curve@180,Curve@90,Curve@90,Curve@45,Straight@135", 2);
		Transform[] water = Tiles(scene).Select(t => t.GetComponent<CEWaterMesh>().m_waterMeshRoot).ToArray();
		// For each piece, whether its water root is mirrored along z (a negative z scale) and how
		// far it is turned, both of which depend on the turns of the pieces next to it.
		Assert.Equal(new[] { false, true, true, false, true, true, false, false, false, false, true }, water.Select(w => w.localScale.z < 0f));
		Assert.Equal(new[] { 0, 270, 270, 0, 0, 0, 0, 0, 0, 0, 0 }, water.Select(w => (int)Math.Round(w.localEulerAngles.y)));
	}

	[Fact]
	public void LowestQualityPlacesNoSceneryAndNoTexture()
	{
		LevelScene scene = LevelScene.Build("box", "Straight@0,Curve@90", 0);
		// At quality 0 each piece keeps a single child, so no scenery was placed.
		Assert.All(Tiles(scene), t => Assert.Equal(1, t.childCount));
		Assert.Null(scene.SceneryMaterial.mainTexture);
		Assert.NotNull(scene.Container.m_startingPositions);
	}

	[Fact]
	public void TrackNotPreparedWarnsAndStillLoadsCollectibles()
	{
		LevelScene scene = LevelScene.Build("box", "Straight@0", 2);
		scene.Container.m_generatedTrack = null;
		LevelScene.Set(scene.Collectibles, "m_collectiblePrefabs", null);
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// The warning is written to the console, so the output is captured and then restored in
		// finally, even if LoadTrack throws.
		Console.SetOut(output);
		try
		{
			scene.Container.LoadTrack();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Track not prepared for game", output.ToString());
		GameObject[] collectibles = (GameObject[])LevelScene.Get(scene.Collectibles, "m_collectiblePrefabs");
		// With the track cleared, LoadTrack must still reload the collectible prefabs, Coin then
		// Boost.
		Assert.Equal(new[] { "Coin", "Boost" }, collectibles.Select(c => c.name));
	}
}
