// The game's scenes as its Unity scenes hold them, built from the game's own classes: only the objects
// that their scripts look up. Each scene is built inactive, its fields set, then woken, as Unity loads a scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Parentless objects made since the last Wake; Make keeps each one switched off and listed
	/// here so that no script on it or under it runs Awake before the builder has set its fields.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Maps each scene name to its builder on Host, with one level scene per page, "mundo1" up to
	/// "mundo" plus PageSelector.MAX_PAGES, all built by Level. Host.Reset empties that map, so
	/// this has to run after each Reset, as Program does.
	/// </summary>
	public static void Register() {
		Host.Scene("splash", Splash);
		Host.Scene("menu", Menu);
		Host.Scene("levels", Levels);
		for (int p = 1; p <= PageSelector.MAX_PAGES; p++) Host.Scene("mundo" + p, Level);
		Host.Scene("game", Game);
	}

	/// <summary>
	/// A parentless object is switched off and queued for Wake; a child keeps its own active flag
	/// but counts as inactive while its root is off, so it wakes with the root. Setting the parent
	/// keeps the new object's world position at the origin, so under the game camera at (0, 0, -10)
	/// a child gets local position (0, 0, 10).
	/// </summary>
	public static GameObject Make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		}
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The component is added while its object is inactive in the hierarchy, so it gets no Awake
	/// yet.
	/// </summary>
	public static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

	/// <summary>
	/// The object's name and the button's id are the same string, which Program matches against its
	/// arguments.
	/// </summary>
	public static OnMouseEvents Button(string id, Transform parent) {
		OnMouseEvents button = Make<OnMouseEvents>(id, parent);
		button.id = id;
		return button;
	}

	// Wakes the scene built since the last call.
	public static void Wake() {
		// Switching each root on wakes the scripts in its tree; looping over a copy lets roots
		// change during the loop, and clearing it keeps a later scene's Wake from touching these
		// objects again.
		foreach (GameObject go in roots.ToArray()) go.SetActive(true);
		roots.Clear();
	}

	public static void Splash() {
		LoadScene splash = Make<LoadScene>("Splash");
		// The splash gets a screen-sized texture, a delay of 2 and "menu" as the scene to go to.
		splash.texture = new Texture2D(Screen.width, Screen.height);
		splash.delay = 2;
		splash.scene = "menu";
		Wake();
	}

	public static void Menu() {
		// The camera is the first root, so Wake switches it on before the menu's scripts wake and
		// Camera.main already finds it in their Awake.
		Camera();
		Make<Collector>("Collector");
		StoreControl store = Make<StoreControl>("Store");
		// The product name "Gold100" ties this store entry to the GoldInfo below, whose
		// productName is the same string.
		store.productsID = new[] { new StoreProduct { name = "Gold100", googleID = "gold_100" } };
		store.androidPublicKey = "the game's Google Play public key";

		MenuControl menu = Make<MenuControl>("Menu");
		menu.starsPanel = Make<exViewportPosition>("StarsPanel", menu.transform);
		// Buttons under the menu reach MenuControl through SendMessageUpwards; the purchase button
		// under Gold100 reaches GoldInfo first, then MenuControl.
		menu.playButton = Button("play", menu.transform).transform;
		Button("stars", menu.transform);
		Button("ranking", menu.transform);
		GoldInfo gold = Make<GoldInfo>("Gold100", menu.transform);
		gold.productName = "Gold100";
		gold.amount = 100;
		gold.price = "0.99";
		Make<exSpriteFont>("Amount", gold.transform);
		Make<exSpriteFont>("Price", gold.transform);
		Button("purchase", gold.transform);

		HeyZapControl heyzap = Make<HeyZapControl>("HeyZap");
		heyzap.leaderboards = new[] { "total-points" };
		Button("heyzap", heyzap.transform).gameObject.AddComponent<exSprite>();
		// A null parent makes the more-games button a root of its own, so its OnButton reaches
		// only the MoreGames script on the same object.
		Button("moregames", null).gameObject.AddComponent<MoreGames>();
		Wake();
	}

	public static void Levels() {
		Camera();
		PageSelector selector = Make<PageSelector>("Pages");
		selector.total = Make<exSpriteFont>("Total", selector.transform);
		// The next and prev buttons each get a child "Arrow" sprite, and it is that child's
		// object, not the button, that PageSelector is given.
		selector.nextButton = Make<exSprite>("Arrow", Button("next", selector.transform).transform).gameObject;
		selector.prevButton = Make<exSprite>("Arrow", Button("prev", selector.transform).transform).gameObject;
		Button("back", selector.transform);
		Make("Fade", selector.transform).AddComponent<FadeControl>().gameObject.AddComponent<Renderer>();

		// One atlas, with a "Star" and an "Icon" element, is shared by every star sprite of every
		// level.
		exAtlas atlas = new exAtlas { elements = new[] { new exAtlas.Element { name = "Star" }, new exAtlas.Element { name = "Icon" } } };
		selector.pages = new PageControl[PageSelector.MAX_PAGES];
		for (int p = 0; p < selector.pages.Length; p++) {
			PageControl page = selector.pages[p] = Make<PageControl>("Page" + (p + 1), selector.transform);
			page.sceneName = "mundo" + (p + 1);
			page.levels = new LevelControl[PageControl.MAX_LEVELS];
			for (int i = 0; i < page.levels.Length; i++) {
				// Button ids run on across pages: with p the 0-based page and i the level, the id
				// is p * MAX_LEVELS + i + 1, so the second page starts at MAX_LEVELS + 1.
				OnMouseEvents button = Button((p * PageControl.MAX_LEVELS + i + 1).ToString(), page.transform);
				LevelControl level = page.levels[i] = button.gameObject.AddComponent<LevelControl>();
				// The level script sits on the button's own object, with a lock sprite and three
				// star sprites as its children.
				level.locked = Make<exSprite>("Lock", level.transform);
				level.stars = new exSprite[3];
				for (int s = 0; s < 3; s++) {
					level.stars[s] = Make<exSprite>("Star" + s, level.transform);
					level.stars[s].atlas = atlas;
				}
			}
		}
		Wake();
	}

	// A page's level scene: it loads "game" on top.
	public static void Level() {
		Make<gameLoader>("Loader");
		Wake();
	}

	// Under controlCamara and sonidosGame: the camera (elevarCamara, the result screen and the HUD under it), two
	// fish, the shark, the fish's return points and a group of stars.
	public static void Game() {
		GameObject root = Make("Game");
		sonidosGame sounds = root.AddComponent<sonidosGame>();
		// Every public field declared on sonidosGame is filled by reflection: an AudioClip field
		// gets a clip named after the field, and any other field gets the object of a new root
		// ParticleSystem of that name, which Wake switches on with the rest.
		foreach (FieldInfo f in typeof(sonidosGame).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			f.SetValue(sounds, f.FieldType == typeof(AudioClip) ? new AudioClip { name = f.Name } : (object)Make<ParticleSystem>(f.Name).gameObject);
		Camera camera = Make<Camera>("Camera", root.transform);
		// Camera.main looks for this tag; orthographicSize 240 makes the view 480 units high, so
		// viewport y from 0 to 1 spans world y from -240 to 240.
		camera.tag = "MainCamera";
		camera.orthographicSize = 240;
		camera.transform.position = new Vector3(0, 0, -10);
		camera.gameObject.AddComponent<AudioSource>();
		elevarCamara lift = camera.gameObject.AddComponent<elevarCamara>();
		GameObject result = Make("Result", camera.transform);
		resultado screen = result.AddComponent<resultado>();
		screen.tituloEx2D = Make<exSpriteFont>("Title", result.transform).gameObject;
		screen.textoEx2D = Make<exSpriteFont>("Text", result.transform).gameObject;
		Button("again", result.transform);
		// Result is switched off only after its children exist; when Wake switches the root on,
		// its scripts and the again button stay unawoken until something activates Result.
		result.SetActive(false);

		Transform[] returns = new Transform[2];
		mousePlayer[] fish = new mousePlayer[2];
		// Two fish start at x 0 and -100, each on its own return point, with ids 0 and 1.
		for (int i = 0; i < 2; i++) {
			returns[i] = Make("Return" + i, root.transform).transform;
			returns[i].position = new Vector3(-100 * i, 0, 0);
			fish[i] = Fish("Fish" + i, returns[i].position, "player", camera);
			fish[i].id = i;
			// The same Transform is both mousePlayer's and regresarPosicion's positionPlayer.
			fish[i].positionPlayer = fish[i].gameObject.AddComponent<regresarPosicion>().positionPlayer = returns[i];
		}
		// The shark starts at x -200, hunts both fish, has two danger sources silenced at volume 0
		// and returns to fish 0's point.
		mousePlayer shark = Fish("Shark", new Vector3(-200, 0, 0), "killer", camera);
		shark.killer = true;
		shark.victims = fish.Select(f => f.transform).ToArray();
		shark.dangerAudio1 = shark.gameObject.AddComponent<AudioSource>();
		shark.dangerAudio2 = shark.gameObject.AddComponent<AudioSource>();
		shark.dangerAudio1.volume = shark.dangerAudio2.volume = 0;
		shark.positionPlayer = returns[0];
		controlCamara control = root.AddComponent<controlCamara>();
		// Chained assignment: controlCamara and elevarCamara get the same array objects for
		// players and for return points, so a change made through one is seen by the other.
		control.players = lift.players = fish.Select(f => f.gameObject).ToArray();
		control.positionregresos = lift.posicion = returns;
		control.gameCamera = camera;
		control.resultadoObject = result;

		// The HUD: the bar (30 s to its end), the score, the chain and the stars collected.
		barControl bar = Make<barControl>("Bar", camera.transform);
		bar.playerIcon = Make("Player", bar.transform).transform;
		// The player icon sits 45 units left of the bar's origin; the killer icon stays at it.
		bar.playerIcon.localPosition = new Vector3(-45, 0, 0);
		bar.killerIcon = Make("Killer", bar.transform).transform;
		bar.resultado = result;
		puntaje score = Make<puntaje>("Score", camera.transform);
		score.gameObject.AddComponent<exSpriteFont>();
		score.resultado = result;
		combos combo = Make<combos>("Combo", camera.transform);
		combo.gameObject.AddComponent<exSpriteFont>();
		combo.gameObject.AddComponent<exViewportPosition>();
		combo.resultadoFinal = Make<exSpriteFont>("Chain", camera.transform).gameObject;
		combo.resultadoFinal.AddComponent<Animation>();
		StarsControl shown = Make<StarsControl>("StarsCollected", camera.transform);
		shown.stars = new[] { Make("Star1", shown.transform), Make("Star2", shown.transform), Make("Star3", shown.transform) };

		controlTargets stars = Make<controlTargets>("Stars", root.transform);
		stars.tipo = TipeItem.star;
		// A single star to collect, a sprite with a Collider, under a controlTargets of the same
		// type.
		collisionTargets star = Make<collisionTargets>("Star", stars.transform);
		star.tipo = TipeItem.star;
		star.gameObject.AddComponent<exSprite>();
		star.gameObject.AddComponent<Collider>();
		Wake();
	}

	static mousePlayer Fish(string name, Vector3 position, string tag, Camera camera) {
		// The fish hangs under the camera's parent, the Game root, so the camera must be parented
		// first; under a root camera the fish would become a root itself and be queued for Wake.
		Transform root = camera.transform.parent;
		mousePlayer f = Make<mousePlayer>(name, root);
		f.tag = tag;
		f.transform.position = position;
		f.gameObject.AddComponent<Rigidbody>();
		f.gameObject.AddComponent<Collider>();
		Make("point1", f.transform);
		f.gameCamera = camera;
		// splashParticle is a ParticleSystem on the fish itself, while particula is the object of
		// a separate "Splash" system under the Game root.
		f.splashParticle = f.gameObject.AddComponent<ParticleSystem>();
		f.particula = Make<ParticleSystem>("Splash", root).gameObject;
		return f;
	}

	static void Camera() {
		// Menu and level select each build this root camera, tagged MainCamera and carrying an
		// AudioSource.
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
	}
}
