/*
 * Gameplay tests drive level 1's game scene through the Host: they move the pointer, press and
 * release the mouse, step time and send collisions, then check the fish, the shark, the sea, the
 * targets, the score and the end screen. GameLevel gathers the scene's camera, fish, shark and
 * return points from its controlCamara. Each test class derives from GameTest, so every test
 * starts from a fresh engine. Static game fields such as controlCamara.area or marea.crearOlas are
 * set directly, before the objects are woken.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The level's "game" scene, loaded from Scenes for level 1, and the objects that the tests use in it.
public class GameLevel {
	public readonly GameObject root, result;
	public readonly Camera camera;
	public readonly mousePlayer[] fish;
	public readonly mousePlayer shark;
	public readonly Transform[] returns;

	public GameLevel() {
		// Set before Scenes.Game runs, so it already holds 1 while the scene is built.
		PageControl.levelNumber = 1;
		Scenes.Game();
		// Index 0 needs a controlCamara in the scene; with none, this throws.
		controlCamara control = (controlCamara)Object.FindObjectsOfType(typeof(controlCamara))[0];
		root = control.gameObject;
		result = control.resultadoObject;
		camera = control.gameCamera;
		returns = control.positionregresos;
		// The fish come in the order controlCamara lists its players; the shark is found apart, by
		// its killer tag.
		fish = control.players.Select(p => p.GetComponent<mousePlayer>()).ToArray();
		shark = GameObject.FindWithTag("killer").GetComponent<mousePlayer>();
	}

	// Where the pointer is on the screen over a world point.
	public Vector2 Screen(Vector3 world, float dx = 0, float dy = 0) {
		// Viewport coordinates run from 0 to 1 across the camera's view, so scaling by the screen
		// size gives pixels: on the 800 by 480 screen, viewport (0.5, 0.25) becomes (400, 120),
		// and then dx and dy shift it.
		Vector3 v = camera.WorldToViewportPoint(world);
		return new Vector2(v.x * UnityEngine.Screen.width + dx, v.y * UnityEngine.Screen.height + dy);
	}
}

public class FishTests : GameTest {
	readonly GameLevel level;

	/// <summary>
	/// Runs after GameTest's constructor has reset the engine, so each test gets a level of its
	/// own.
	/// </summary>
	public FishTests() {
		level = new GameLevel();
	}

	/// <summary>
	/// Press, move and release each get their own 0.1 s step, so the game sees them on separate
	/// frames.
	/// </summary>
	void Drag(mousePlayer fish, float dx, float dy) {
		Vector2 on = level.Screen(fish.transform.position);
		Host.Point(on.x, on.y);
		Host.Press(KeyCode.Mouse0);
		Host.Step(0.1f);
		// Fails the calling test at once if the press did not grab the fish.
		Assert.Equal(1, fish.stados);
		Host.Point(on.x + dx, on.y + dy);
		Host.Step(0.1f);
		Host.Release(KeyCode.Mouse0);
		Host.Step(0.1f);
	}

	[Fact]
	public void ADraggedFishJumpsTowardsThePointerAndTiltsInTheAir() {
		mousePlayer fish = level.fish[0];
		fish.tipo = ItemType.Marea;
		// A 3 by 3 pixel drag must leave the fish at rest, with no x speed; a 30 by 20 drag must
		// put it in state 3, with tipo Aire, an x speed of 1000 to 2000, the jumpSplash sound and
		// its particles.
		Drag(fish, 3, 3);
		Assert.Equal(0, fish.stados);
		Assert.Equal(0, fish.rigidbody.velocity.x);
		Drag(fish, 30, 20);
		Assert.Equal(3, fish.stados);
		Assert.Equal(ItemType.Aire, fish.tipo);
		Vector3 v = fish.rigidbody.velocity;
		Assert.InRange(v.x, 1000, 2000);
		Assert.Equal("jumpSplash", Host.sounds.Last().name);
		Assert.True(fish.particula.particleSystem.isPlaying);
		Host.Step(0.1f);
		// One frame after the jump its z angle must lie between 95 and 120; ten frames later the
		// fish is back in state 0.
		Assert.InRange(fish.transform.eulerAngles.z, 95, 120);
		Host.Step(0.1f, 10);
		Assert.Equal(0, fish.stados);
	}

	[Fact]
	public void AFishInTheSeaRightOfItsReturnPointIsPushedBackEveryFrame() {
		mousePlayer fish = level.fish[0];
		Host.Step(0.1f);
		GameObject sea = Scenes.Make("Sea");
		sea.tag = "mar";
		// The fish is placed 100 units to the right of its return point, the side that the test's
		// name says is pushed back.
		fish.transform.position = fish.positionPlayer.position + new Vector3(100, 0, 0);
		Host.Collide(fish.gameObject, sea, "OnCollisionEnter");
		// Zeroed after the enter, so only the two stays count toward the expected (-200, 200, 0).
		fish.rigidbody.velocity = Vector3.zero;
		Host.Collide(fish.gameObject, sea, "OnCollisionStay");
		Host.Collide(fish.gameObject, sea, "OnCollisionStay");
		Assert.Equal(new Vector3(-200, 200, 0), fish.rigidbody.velocity);
	}

	[Fact]
	public void AFishOffTheLeftEdgeDies() {
		mousePlayer fish = level.fish[1];
		// Local x -260 is past the left edge; one frame later muertes must mark fish 1 dead while
		// fish 0 stays alive.
		fish.transform.localPosition = new Vector3(-260, 0, 0);
		Host.Step(0.1f);
		Assert.False(fish.gameObject.activeSelf);
		Assert.Null(fish.rigidbody);
		Assert.Equal(new[] { false, true }, controlCamara.muertes);
	}

	[Fact]
	public void TheSharkHuntsTheNearestLivingFishAfterTenSeconds() {
		mousePlayer shark = level.shark, near = level.fish[1];
		// Nineteen half-second steps make 9.5 s: the shark must already aim at fish 1 with its
		// danger sound loud, yet its bite must not kill yet.
		Host.Step(0.5f, 19);
		Assert.Equal(1, shark.getVictim());
		Assert.True(shark.dangerAudio2.volume > 0.5f);
		Host.Collide(shark.gameObject, near.gameObject, "OnCollisionEnter");
		Assert.True(near.gameObject.activeSelf);
		// Two more steps reach 10.5 s, so the same collision now kills fish 1, plays biteSound and
		// sets the victim back to 0.
		Host.Step(0.5f, 2);
		Host.Collide(shark.gameObject, near.gameObject, "OnCollisionEnter");
		Assert.False(near.gameObject.activeSelf);
		Assert.Equal("biteSound", Host.sounds.Last().name);
		Assert.Equal(0, shark.getVictim());
	}

	[Fact]
	public void TheCameraZoomsOutForTheLeadingFishAndGivesTheNearerTheFirstReturnPoint() {
		// With fish 1 leading at x 380, two seconds must widen the camera past size 300, and fish
		// 0 must get returns[0]; swapping the leader then swaps the return points.
		level.fish[1].transform.position = new Vector3(380, 0, 0);
		Host.Step(0.1f, 20);
		Assert.True(level.camera.orthographicSize > 300);
		Assert.Same(level.returns[0], level.fish[0].positionPlayer);
		level.fish[0].transform.position = new Vector3(390, 0, 0);
		level.fish[1].transform.position = new Vector3(0, 0, 0);
		Host.Step(0.1f);
		Assert.Same(level.returns[0], level.fish[1].positionPlayer);
		Assert.Same(level.returns[1], level.fish[0].positionPlayer);
	}
}

public class SeaTests : GameTest {
	[Fact]
	public void ATideRaisesTheBackgroundsThenTheSeaByAWaveAndTheirFollowersRise() {
		controlCamara.cambiandoArea = false;
		marea tide = Scenes.Make<marea>("Tide");
		// The counts are 1 while the objects wake and 1000 afterwards.
		tide.countMin = tide.countMax = 1;
		tide.velocidad = 1000;
		Transform[] waves = { Scenes.Make<exSprite>("Wave0", tide.transform).transform, Scenes.Make<exSprite>("Wave1", tide.transform).transform };
		// Wave 1 starts 1205 to the right, and wave 0 is expected to end at that same x.
		waves[1].localPosition = new Vector3(1205, 0, 0);
		Transform ground = Scenes.Make<tierraFondo>("Ground").transform, view = Scenes.Make<elevarCamara>("View").transform;
		Transform tree = Scenes.Make("Tree", Scenes.Make<arbolesFondo>("Trees").transform).transform;
		tree.localPosition = new Vector3(-100, 5, 0);
		Scenes.Wake();
		tide.countMin = tide.countMax = 1000;
		// After 2 s the backgrounds must be at level 60 with the sea still at 0; 21 s later the
		// sea is at 60 and wave 0 has risen to y 60.
		Host.Step(0.5f, 4);
		Assert.Equal(60, marea.fondosNivel);
		Assert.Equal(0, marea.mareNivel);
		Host.Step(0.5f, 42);
		Assert.Equal(60, marea.mareNivel);
		Assert.Equal(60, waves[0].position.y);
		Assert.Equal(1205, waves[0].localPosition.x);
		// Forty more seconds let the followers catch up: ground and view reach y 60, and the tree,
		// which started at local y 5, reaches 65, so each rose by 60.
		Host.Step(1, 40);
		Assert.Equal(new[] { 60f, 60f, 65f }, new[] { ground.position.y, view.position.y, tree.localPosition.y });
	}

	[Fact]
	public void WavesOfTheAreaRollLeftAndComeBack() {
		// Seed 3 fixes the random choices; because min equals max below, the timing is fixed at
		// 0.1 s and the speed at 10000.
		Random.seed = 3;
		controlCamara.cambiandoArea = false;
		controlCamara.area = 1;
		marea.crearOlas = true;
		controlOlas sea = Scenes.Make<controlOlas>("Waves");
		sea.tiempoRandomMin = sea.tiempoRandomMax = 0.1f;
		sea.velocidadOlasMin = sea.velocidadOlasMax = 10000;
		Transform[] waves = Enumerable.Range(0, 5).Select(i => Scenes.Make("Wave", sea.transform).transform).ToArray();
		// All five waves start at local x 2000; after half a second one or two must be past x
		// -1100, and after another half second one must be exactly at 0.
		foreach (Transform w in waves) w.localPosition = new Vector3(2000, 0, 0);
		Scenes.Wake();
		Host.Step(0.5f);
		Assert.InRange(waves.Count(w => w.localPosition.x < -1100), 1, 2);
		Host.Step(0.5f);
		Assert.Contains(waves, w => w.localPosition.x == 0);
	}

	[Fact]
	public void RocksAndObstaclesPushAFishThatTouchesThem() {
		GameObject fish = Scenes.Make("Fish"), rock = Scenes.Make("Rock"), wall = Scenes.Make("Wall");
		fish.tag = "player";
		Rigidbody body = fish.AddComponent<Rigidbody>();
		regresarPosicion back = fish.AddComponent<regresarPosicion>();
		mousePlayer player = fish.AddComponent<mousePlayer>();
		back.positionPlayer = Scenes.Make("Return").transform;
		fish.transform.position = new Vector3(100, 0, 0);
		rebotarPlayer bounce = rock.AddComponent<rebotarPlayer>();
		bounce.tipo = ItemType.OlaAlta;
		bounce.positionPlayer = back.positionPlayer;
		wall.AddComponent<obstaculosColision>();
		Scenes.Wake();
		// On enter the rock must set the velocity to (0, 200, 0) and give the fish its OlaAlta
		// type.
		Host.Collide(rock, fish, "OnCollisionEnter");
		Assert.Equal(new Vector3(0, 200, 0), body.velocity);
		Assert.Equal(ItemType.OlaAlta, player.tipo);
		body.velocity = Vector3.zero;
		// With the velocity zeroed, one stay gives (-500, 465, 1000); the wall's enter then
		// changes it by (-400, 200, 0) and sets the type to Fondo.
		Host.Collide(rock, fish, "OnCollisionStay");
		Assert.Equal(new Vector3(-500, 465, 1000), body.velocity);
		Host.Collide(wall, fish, "OnCollisionEnter");
		Assert.Equal(new Vector3(-900, 665, 1000), body.velocity);
		Assert.Equal(ItemType.Fondo, player.tipo);
	}
}

public class TargetTests : GameTest {
	readonly GameLevel level;

	public TargetTests() {
		level = new GameLevel();
	}

	/// <summary>
	/// The group is made under the level root and named after the type; its spawn times are fixed
	/// at 0.1 s.
	/// </summary>
	controlTargets Group(TipeItem tipo, int count) {
		controlTargets group = Scenes.Make<controlTargets>(tipo + "s", level.root.transform);
		group.tipo = tipo;
		group.timpoMinRand = group.timpoMaxRand = 0.1f;
		for (int i = 0; i < count; i++) Target(tipo, group.transform);
		return group;
	}

	collisionTargets Target(TipeItem tipo, Transform parent) {
		collisionTargets target = Scenes.Make<collisionTargets>(tipo.ToString(), parent);
		target.tipo = tipo;
		target.gameObject.AddComponent<exSprite>();
		target.gameObject.AddComponent<Collider>();
		// Only fish (peces) get a Rigidbody, since BirdsAndFishComeInGroups reads their velocity.
		if (tipo == TipeItem.peces) target.gameObject.AddComponent<Rigidbody>();
		return target;
	}

	// Puts the target under the fish's belly, or over its back.
	void Touch(collisionTargets target, mousePlayer fish, float below = 10) {
		// The rotation is reset so that down is world down: a positive below puts the target under
		// the belly, a negative one over the back.
		fish.transform.rotation = Quaternion.identity;
		target.transform.position = fish.transform.position + Vector3.down * below;
		Host.Collide(target.gameObject, fish.gameObject, "OnTriggerStay");
	}

	[Fact]
	public void AStarEatenFromAboveScoresSoundsSparklesAndComesBack() {
		collisionTargets star = Find<collisionTargets>();
		Find<controlTargets>().timpoMinRand = Find<controlTargets>().timpoMaxRand = 0.1f;
		// After 3.5 s with 0.1 s spawn times, the scene's star must be a falling trigger.
		Host.Step(0.5f, 7);
		Assert.True(star.collider.isTrigger && star.velocidad < 0);
		float meters = puntaje.meters;
		// From over the back nothing counts; under the belly the star is eaten, so w becomes 600,
		// meters rise by 50 and comida becomes 1.
		Touch(star, level.fish[0], -10);
		Assert.Equal(0, controlTargets.starsCollected);
		Touch(star, level.fish[0]);
		Assert.Equal(1, controlTargets.starsCollected);
		Assert.Equal(new[] { 600f, meters + 50, 1f }, new[] { puntaje.w, puntaje.meters, puntaje.comida });
		Assert.Equal("starSound", Host.sounds.Last().name);
		Assert.Contains(Object.FindObjectsOfType(typeof(ParticleSystem)), p => p.name == "particulaStar(Clone)");
		Assert.False(star.collider.enabled || star.renderer.enabled);
		// Half a second later only the first star icon is on; three seconds after that the star is
		// back, at local x -750.
		Host.Step(0.5f);
		Assert.Equal(new[] { true, false, false }, Find<StarsControl>().stars.Select(s => s.activeSelf));
		Host.Step(0.5f, 6);
		Assert.True(star.collider.enabled);
		Assert.Equal(-750, star.transform.localPosition.x);
	}

	[Fact]
	public void AMineKillsTheFishThatTouchesIt() {
		collisionTargets mine = Target(TipeItem.mina, level.root.transform);
		Host.Step(0.1f);
		// Touching the mine must kill fish 1 and leave w at 500.
		Touch(mine, level.fish[1]);
		Assert.False(level.fish[1].gameObject.activeSelf);
		Assert.Equal(500, puntaje.w);
	}

	[Fact]
	public void BirdsAndFishComeInGroups() {
		controlTargets birds = Group(TipeItem.aves, 3), fishes = Group(TipeItem.peces, 3);
		// Wake starts the new groups; after 3.5 s one to three birds must be falling and one to
		// three fish rising.
		Scenes.Wake();
		Host.Step(0.5f, 7);
		Assert.InRange(birds.GetComponentsInChildren(typeof(collisionTargets)).Count(t => ((collisionTargets)t).velocidad < 0), 1, 3);
		Assert.InRange(fishes.GetComponentsInChildren(typeof(Rigidbody)).Count(r => ((Rigidbody)r).velocity.y > 0), 1, 3);
	}

	[Fact]
	public void EatingInAChainShowsTheHitsThenTheChain() {
		combos combo = Find<combos>();
		collisionTargets[] birds = { Target(TipeItem.aves, level.root.transform), Target(TipeItem.aves, level.root.transform) };
		Host.Step(0.1f);
		// Two birds eaten in the same frame must show 2 Hit; three seconds later the chain text
		// shows the 2 hits and 100 points, played with the scale animation.
		Touch(birds[0], level.fish[0]);
		Touch(birds[1], level.fish[0]);
		Host.Step(0.1f);
		Assert.Equal("2 Hit", combo.GetComponent<exSpriteFont>().text);
		Host.Step(0.5f, 6);
		Assert.Equal("2x Hit chain\n100", combo.resultadoFinal.GetComponent<exSpriteFont>().text);
		Assert.Equal("scale", combo.resultadoFinal.animation.playing);
	}

	[Fact]
	public void SoundsPlayByNameSplashesHoldOffAndParticlesFollowTheTargetType() {
		level.root.SendMessage("playSound", "jumpSplash");
		// A downSplash right after jumpSplash is dropped; after 1.5 s it plays, and biteFish plays
		// under the name fishSound.
		level.root.SendMessage("playSound", "downSplash");
		Assert.Equal(new[] { "jumpSplash" }, Host.sounds.Select(s => s.name));
		Host.Step(0.5f, 3);
		level.root.SendMessage("playSound", "downSplash");
		level.root.SendMessage("playSound", "biteFish");
		Assert.Equal(new[] { "jumpSplash", "downSplash", "fishSound" }, Host.sounds.Select(s => s.name));
		// tipoPart picks the particle type, so crearParticulas then makes exactly one
		// particulaAves clone, at the point given.
		level.root.SendMessage("tipoPart", TipeItem.aves);
		level.root.SendMessage("crearParticulas", new Vector3(1, 2, 3));
		Assert.Equal(new Vector3(1, 2, 3), Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>().Single(p => p.name == "particulaAves(Clone)").transform.position);
	}
}

public class ScoreTests : GameTest {
	[Fact]
	public void TheScoreGrowsAndAtTheEndTheBestIsSavedAndTheTotalSubmitted() {
		Load("menu");
		Load("levels");
		// A saved 40 for level 2; the total submitted at the end is 45, this level's 5 plus that
		// 40.
		PlayerPrefs.SetInt("p1_2", 40);
		GameLevel level = new GameLevel();
		exSpriteFont label = Find<puntaje>().GetComponent<exSpriteFont>();
		// Presets the private count kept by ShowDoubleAd(each); the last assert expects the
		// level's end to show an interstitial.
		SetStatic(typeof(InterstitialControl), "doubleCalls", 3);
		Host.Step(1, 11);
		Assert.Equal("5 pts", label.text);
		// comida at 10 must move the game to area 1 within a frame; w at 0 then ends the level
		// within two frames, saving 5 as p1_1.
		puntaje.comida = 10;
		Host.Step(0.1f);
		Assert.Equal(1, controlCamara.area);
		puntaje.w = 0;
		Host.Step(0.1f, 2);
		Assert.True(level.result.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("p1_1"));
		Assert.Equal("submitScore 45 45 pts total-points", HeyzapLib.calls.Last());
		Assert.Equal("showInterstitial", ChartBoostAndroid.calls.Last());
	}
}

public class LevelEndTests : GameTest {
	/// <summary>
	/// Level 9, with 1 star saved and 2 collected, shows Great!, keeps 2 and turns to page 1; level
	/// 1, with 3 saved and 0 collected, shows Good!, keeps 3 and stays on page 0.
	/// </summary>
	[Theory]
	[InlineData(9, 1, 2, "Great!", 2, 1)]
	[InlineData(1, 3, 0, "Good!", 3, 0)]
	public void AWonLevelKeepsItsBestStarsUnlocksTheNextAndTurnsThePageAfterTheNinth(int number, int saved, int stars, string title, int kept, int page) {
		GameLevel level = new GameLevel();
		PageControl.levelNumber = number;
		PageSelector.currPage = 0;
		PlayerPrefs.SetInt("1_" + number, saved);
		Find<barControl>().playerIcon.localPosition = new Vector3(-1, 0, 0);
		Host.Step(0.1f);
		controlTargets.starsCollected = stars;
		Host.Step(0.1f, 7);
		Assert.Equal(title, ((exSpriteFont)level.result.GetComponentInChildren(typeof(exSpriteFont))).text);
		// Five more seconds and the game must be back at the levels scene, with the next level's
		// key written.
		Host.Step(0.1f, 50);
		Assert.Equal("levels", Application.loadedLevelName);
		Assert.Equal(kept, PlayerPrefs.GetInt("1_" + number));
		Assert.True(PlayerPrefs.HasKey("1_" + (number + 1)));
		Assert.Equal(page, PageSelector.currPage);
	}

	[Fact]
	public void BothFishDeadLoseAndTheOtherButtonBringsThemBack() {
		GameLevel level = new GameLevel();
		Host.Step(0.1f);
		// destruir kills both fish; two frames later the result reads You Loose.
		foreach (mousePlayer fish in level.fish) fish.SendMessage("destruir");
		Host.Step(0.1f, 2);
		Assert.Equal("You Loose", ((exSpriteFont)level.result.GetComponentInChildren(typeof(exSpriteFont))).text);
		// again must bring each fish back active, with a Rigidbody, at its own return point, and
		// clear muertes.
		Click("again");
		Assert.All(level.fish, f => Assert.True(f.gameObject.activeSelf && f.rigidbody && f.transform.position == level.returns[f.id].position));
		Assert.Equal(new[] { false, false }, controlCamara.muertes);
	}
}
