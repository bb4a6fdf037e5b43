/*
 * Checks that a star saved by one GameManager survives its destruction: a second one, made by the
 * Instance getter, reads it back after Init and one frame.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests
{
	[Fact]
	public void StarSetIsReadBackByANewGameManager()
	{
		EngineHost.Reset();
		GameManager first = new GameObject("000_GameManager").AddComponent<GameManager>();
		first.GetAllStars();
		first.SetStars(2, 4, true);
		Object.DestroyImmediate(first.gameObject);

		GameManager second = GameManager.Instance;   // made by the getter, as a level played on its own makes it
		Assert.NotSame(first, second);
		second.Init();
		EngineHost.Frame();
		Assert.True(second);
		Assert.Same(second, GameManager.Instance);
		Assert.True(second.GetStars(2, 4));
		Assert.Equal(1, second.GetStarsInWorld(2));
		// Worlds 0 to 7 are checked, and only index 2 may hold a star.
		for (int w = 0; w < 8; w++)
			if (w != 2) Assert.Equal(0, second.GetStarsInWorld(w));
	}
}
