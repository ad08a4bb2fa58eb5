/*
 * Builds small scenes by hand to test screen effects: clouds wrapping around, texture scrolling,
 * title shear, backgrounds stretching to the camera and labels chosen by system language. Each
 * test makes objects, sets their fields, calls Scenes.Wake and steps the host clock before it
 * checks the results.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest {
	[Fact]
	public void CloudsMoveLeftAndComeBackAtTheRightAtANewHeight() {
		controlFondos2 clouds = Scenes.Make<controlFondos2>("Clouds");
		clouds.tipo = ItemType.Nubes;
		exViewportPosition near = Scenes.Make<exViewportPosition>("Near", clouds.transform), gone = Scenes.Make<exViewportPosition>("Gone", clouds.transform);
		near.x = 1;
		gone.x = -0.3f;
		Scenes.Wake();
		Host.Step(1);
		// Over one second the near cloud moves left by 0.05, while the one past the left edge at
		// -0.3 jumps to 2.5 with a new height between 0.57 and 0.96.
		Assert.Equal(0.95f, near.x, 4);
		Assert.Equal(2.5f, gone.x);
		Assert.InRange(gone.y, 0.57f, 0.96f);
	}

	[Fact]
	public void TexturesScrollAndTitlesWobble() {
		ShiftTexture scroll = Scenes.Make<ShiftTexture>("Sea");
		scroll.direction = ScrollDirection.DownToUp;
		scroll.gameObject.AddComponent<Renderer>();
		TitleControl title = Scenes.Make<TitleControl>("Title");
		title.fonts = new[] { Scenes.Make<exSpriteFont>("Text", title.transform) };
		Scenes.Wake();
		Host.Step(0.5f);
		// Scrolling down-to-up for half a second moves the offset to -0.5 on y, one unit per
		// second.
		Assert.Equal(new Vector2(0, -0.5f), scroll.renderer.material.mainTextureOffset);
		// The shear follows the cosine of elapsed time times 0.2, so at 0.5 s it is cos(0.5) *
		// 0.2, about 0.1755.
		Assert.Equal(Mathf.Cos(0.5f) * 0.2f, title.fonts[0].shear.x, 5);
	}

	[Fact]
	public void BackgroundsStretchToTheCamera() {
		GameObject cam = Scenes.Make("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// Height 480 sets the camera view that the sky sprite must match, expected below as 800 by
		// 480.
		cam.AddComponent<exPixelPerfectCamera>().height = 480;
		ImageStretch sprite = Scenes.Make<ImageStretch>("Sky"), plane = Scenes.Make<ImageStretch>("Ground");
		sprite.mode = ImageStretchEnum.FitWidthAndHeight;
		sprite.gameObject.AddComponent<exSprite>().renderCamera = cam.camera;
		plane.mode = ImageStretchEnum.FitWidth;
		plane.maintainAspectRatio = true;
		plane.alignment = ImageAlignmentEnum.Top;
		GameObject mesh = Scenes.Make("Mesh", plane.transform);
		// The mesh is 10 wide and 4 deep and the texture 256 by 128; fitting width while keeping
		// the aspect ratio gives the 5/3 and 5/6 scale checked below, whose ratio of 2 matches
		// 256/128, and top alignment lifts it to y 10/3.
		mesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(10, 0, 4)) };
		mesh.AddComponent<Renderer>().sharedMaterial = new Material { mainTexture = new Texture2D(256, 128) };
		Scenes.Wake();
		Host.Step(0.1f);
		exSprite sky = sprite.GetComponent<exSprite>();
		Assert.True(sky.customSize);
		Assert.Equal(new[] { 800f, 480f }, new[] { sky.width, sky.height });
		Assert.Equal(new Vector3(5 / 3f, 5 / 6f, 1), plane.transform.localScale);
		Assert.Equal(10 / 3f, plane.transform.localPosition.y, 4);
	}

	[Fact]
	public void LabelsShowTheSystemLanguageElseEnglish() {
		// Spanish has an entry and shows Jugar; French has none, so the label falls back to
		// English.
		Application.systemLanguage = SystemLanguage.Spanish;
		Assert.Equal("Jugar", Label());
		Application.systemLanguage = SystemLanguage.French;
		Assert.Equal("Play", Label());
	}

	/// <summary>
	/// Makes a fresh label with English and Spanish texts, wakes it and returns the text it wrote
	/// into its sprite font.
	/// </summary>
	static string Label() {
		GameObject go = Scenes.Make("Label");
		exSpriteFont font = go.AddComponent<exSpriteFont>();
		go.AddComponent<LocalizedLabel>().languages = new[] {
			new LanguageValue { language = SystemLanguage.English, text = "Play" },
			new LanguageValue { language = SystemLanguage.Spanish, text = "Jugar" } };
		Scenes.Wake();
		return font.text;
	}
}
