/*
 * Tests start-up and object lifetimes: the splash loads the menu after about two seconds and
 * removes itself later, helper components destroy, keep or deduplicate objects across loads, and a
 * level scene adds the game on top of the levels scene.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void SplashLoadsItsSceneThenRemovesItself() {
		Load("splash");
		LoadScene splash = Find<LoadScene>();
		// After 1.9 s the splash stays; 0.2 s more crosses 2 s and loads the menu, while the
		// LoadScene object lives on for another 6.1 s before it is removed.
		Host.Step(0.1f, 19);
		Assert.Equal("splash", Application.loadedLevelName);
		Host.Step(0.1f, 2);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(splash);
		Host.Step(0.1f, 61);
		Assert.False(splash);
	}

	[Fact]
	public void ObjectLifetimes() {
		GameObject gone = Scenes.Make("Gone"), kept = Scenes.Make("Kept"), music = Scenes.Make("Music"), banner = Scenes.Make("Banner");
		gone.AddComponent<DestroyMe>();
		DontDestroyMe camera = kept.AddComponent<DontDestroyMe>();
		music.AddComponent<DestroyIfSimilarExist>();
		AudioSource song = music.AddComponent<AudioSource>();
		banner.AddComponent<BannerControl>();
		Scenes.Wake();
		Host.Step(0.1f);
		Assert.False(gone);
		Assert.False(banner);

		// Registers a scene named again that spawns another Music object with the dedupe helper,
		// to check that the older one stays and keeps playing.
		Host.Scene("again", () => { Scenes.Make("Music").AddComponent<DestroyIfSimilarExist>(); Scenes.Wake(); });
		Load("again");
		Host.Step(0.1f);
		Assert.True(kept);
		Assert.True(song.isPlaying);
		Assert.Single(Object.FindObjectsOfType(typeof(DestroyIfSimilarExist)));

		// After this call the next load destroys the kept object, while the music object survives.
		camera.DestroyOnLoad();
		Load("again");
		Assert.False(kept);
		Assert.True(music);
	}
}

public class LevelSceneTests : GameTest {
	[Fact]
	public void LevelSceneLoadsTheGameOnTopAndRemovesItself() {
		Load("levels");
		// Adds the level scene on top of levels; after one step its loader is gone, the camera
		// controller is present and the levels scene is still the loaded one.
		Scenes.Level();
		gameLoader loader = Find<gameLoader>();
		Host.Step(0.1f);
		Assert.False(loader);
		Assert.NotNull(Find<controlCamara>());
		Assert.Equal("levels", Application.loadedLevelName);
		Assert.NotNull(Find<PageSelector>());
	}
}
