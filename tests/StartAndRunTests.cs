using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartAndRunTests : GameTest
	{
		[Fact]
		public void StartLoadsInGameWithMenuAndMusic()
		{
			string look = Run("wait 3", "look");
			Assert.Contains("scene: InGame", look);
			Assert.Contains("TAP TO START", look);
			Assert.Contains("playing: music", look);
			Assert.True(TG_StaticVars.instance.mainMenuBar.gameObject.activeInHierarchy);
		}
	}
}
