// Stand-in for the ex2D sprite plug-in (exSprite, exSpriteFont, exAtlas, exViewportPosition, exPixelPerfectCamera and
// the sprite animation behind spanim). ex2D is a renderer and is not rebuilt: these hold what the scripts set and
// read, and draw nothing. Like ex2D's planes, a sprite or font comes with its MeshFilter and Renderer.
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Renderer))]
public class exPlane : MonoBehaviour {
	public MeshFilter meshFilter => GetComponent<MeshFilter>();

	/// <summary>
	/// This does nothing here, though ex2D rebuilds the plane's mesh from it.
	/// </summary>
	public void ForceUpdateMesh(Mesh mesh) { }
}

public class exSprite : exPlane {
	public exAtlas atlas;
	public int index;
	public Color color = Color.white;
	public Camera renderCamera;
	public bool customSize;
	public float width, height;

	public exSpriteAnimation spanim => GetComponent<exSpriteAnimation>();
	public exAtlas.Element GetCurrentElement() => atlas.elements[index];

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset) {
		this.atlas = atlas;
		this.index = index;
	}
}

public class exSpriteFont : exPlane {
	public string text;
	public Vector2 shear;
	public Color topColor = Color.white, botColor = Color.white, outlineColor = Color.white;
}

public class exAtlas {
	public Element[] elements;

	public int GetIndexByName(string name) => Array.FindIndex(elements, e => e.name == name);

	public class Element {
		public string name;
		public Rect trimRect;
	}
}

public class exSpriteAnimation : MonoBehaviour {
	public string playing;

	public void Play(string name) => playing = name;
}

public class exViewportPosition : MonoBehaviour {
	public float x, y;
}

public class exPixelPerfectCamera : MonoBehaviour {
	public float height;
}
