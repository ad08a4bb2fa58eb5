// The game's first scenes as its Unity scenes hold them, built from the game's own classes: only the objects
// that their scripts look up. Each scene is built inactive, its fields set, then woken, as Unity loads a scene.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	static readonly List<GameObject> roots = new List<GameObject>();

	public static void Register() {
		Host.Scene("splash", Splash);
		Host.Scene("menu", Menu);
		Host.Scene("levels", Levels);
	}

	public static GameObject Make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		}
		go.transform.parent = parent;
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

	public static OnMouseEvents Button(string id, Transform parent) {
		OnMouseEvents button = Make<OnMouseEvents>(id, parent);
		button.id = id;
		return button;
	}

	// Wakes the scene built since the last call.
	public static void Wake() {
		foreach (GameObject go in roots.ToArray()) go.SetActive(true);
		roots.Clear();
	}

	public static void Splash() {
		LoadScene splash = Make<LoadScene>("Splash");
		splash.texture = new Texture2D(Screen.width, Screen.height);
		splash.delay = 2;
		splash.scene = "menu";
		Wake();
	}

	public static void Menu() {
		Camera();
		Make<Collector>("Collector");
		StoreControl store = Make<StoreControl>("Store");
		store.productsID = new[] { new StoreProduct { name = "Gold100", googleID = "gold_100" } };
		store.androidPublicKey = "the game's Google Play public key";

		MenuControl menu = Make<MenuControl>("Menu");
		menu.starsPanel = Make<exViewportPosition>("StarsPanel", menu.transform);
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
		Button("moregames", null).gameObject.AddComponent<MoreGames>();
		Wake();
	}

	public static void Levels() {
		Camera();
		PageSelector selector = Make<PageSelector>("Pages");
		selector.total = Make<exSpriteFont>("Total", selector.transform);
		selector.nextButton = Make<exSprite>("Arrow", Button("next", selector.transform).transform).gameObject;
		selector.prevButton = Make<exSprite>("Arrow", Button("prev", selector.transform).transform).gameObject;
		Button("back", selector.transform);
		Make("Fade", selector.transform).AddComponent<FadeControl>().gameObject.AddComponent<Renderer>();

		exAtlas atlas = new exAtlas { elements = new[] { new exAtlas.Element { name = "Star" }, new exAtlas.Element { name = "Icon" } } };
		selector.pages = new PageControl[PageSelector.MAX_PAGES];
		for (int p = 0; p < selector.pages.Length; p++) {
			PageControl page = selector.pages[p] = Make<PageControl>("Page" + (p + 1), selector.transform);
			page.sceneName = "mundo" + (p + 1);
			page.levels = new LevelControl[PageControl.MAX_LEVELS];
			for (int i = 0; i < page.levels.Length; i++) {
				OnMouseEvents button = Button((p * PageControl.MAX_LEVELS + i + 1).ToString(), page.transform);
				LevelControl level = page.levels[i] = button.gameObject.AddComponent<LevelControl>();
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

	static void Camera() {
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
	}
}
