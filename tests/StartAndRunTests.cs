/*
 * Drives the game through scripted Run commands and checks the start screen and one run started by
 * a tap. The first test reads the scene, menu text and music after three seconds. The second turns
 * the tutorial off, taps, then checks distance, leader movement, background scroll and ground
 * pieces, and after a long wait checks the challenges screen, pooled building keys and wall depth.
 */
using System.Linq;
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

		[Fact]
		public void TapRunsOnGeneratedRoofsUntilARunLeftAloneEnds()
		{
			// Toggling tutorialOn in settings turns the tutorial off, so the tap starts a plain
			// run that hint pauses won't stop.
			Run("wait 2", "click settingButton", "click tutorialOn", "click back", "wait 1");
			TG_StaticVars vars = TG_StaticVars.instance;
			Transform leader = TG_PlayerManager.instance.mainCharControl.transform;
			float startX = leader.position.x, backgroundX = vars.Background0Parent.transform.localPosition.x;

			string look = Run("tap", "wait 5", "look");
			Assert.False(vars.mainMenuBar.gameObject.activeInHierarchy);
			Assert.Matches(@"distanceValue: [1-9]\d* m", look);
			Assert.True(leader.position.x > startX + 20);
			Assert.True(vars.Background0Parent.transform.localPosition.x < backgroundX);
			Assert.True(vars.GroundParent.transform.childCount > 2);

			// Left alone for 60 s, the run ends and the challenges screen appears.
			Assert.Contains("CHALLENGES", Run("wait 60", "look"));
			Assert.Contains(TG_ObjectPooler.instance.pooler.Keys, k => k.StartsWith("Building_"));
			// Walls of parts taken again from the pool still reach as low as the front.
			foreach (Transform building in vars.GroundParent.transform)
			{
				Renderer[] parts = building.GetComponentsInChildren<MeshRenderer>();
				// DefaultIfEmpty(float.MaxValue) lets a building with no FrontMid part pass every
				// side-wall check.
				float front = parts.Where(r => r.name.StartsWith("FrontMid")).Select(r => r.bounds.min.y).DefaultIfEmpty(float.MaxValue).Min();
				Assert.All(parts.Where(r => r.name.StartsWith("SideLeft") || r.name.StartsWith("SideRight")), r => Assert.True(r.bounds.min.y <= front + 0.01f));
			}
			Assert.Empty(Host.Errors);
		}
	}
}
