using UnityEngine;
using Xunit;

// Area A: start-up and platform.
public class StartTests : World
{
	[Fact]
	public void LoaderSceneJumpsToTheMainScene()
	{
		Make<LoadNewLevel>();
		Engine.Step();
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);
	}
}
