using UnityEngine;

public enum ImageStretchEnum
{
    None,
    FitWidth,
    FitHeight,
    FitWidthAndHeight
}
public enum ImageAlignmentEnum
{
    Center,
    Top,
    Bottom
}
//Stretches an image based on a mode
[ExecuteInEditMode()]
public class ImageStretch : MonoBehaviour
{
	//Mode
	public ImageStretchEnum mode = ImageStretchEnum.None;
	//If true, keeps 1st axis to match the size of the screen and
	//2nd axis proportitional to the image size
	public bool maintainAspectRatio = false;
	public ImageAlignmentEnum alignment = ImageAlignmentEnum.Center;
	public bool customScale = false;
	public float x;
	public float y;
	//If true, z is up
	//Else, y is
	public bool zAsVertical = true;
	//Tag of camera to follow
	//Defaults to "MainCamera" - set correctly
	//to avoid errors
	public string cameraTag = "MainCamera";
	//If defined, then use y axis from target mesh
	public GameObject target;
	private exSprite sprite;
	private Transform trans;
	//Mesh to find size and texture from
	private MeshFilter filter;
	private Camera currCam;

	// Use this for initialization
	void Awake()
	{
        sprite = GetComponent(typeof(exSprite)) as exSprite;
		trans = transform;
	}

	// Update is called once per frame
	void Update()
	{
        // An exSprite found in Awake selects sprite sizing; without one the object is scaled as a
        // mesh plane.
        if (sprite != null)
		{
			SpriteUpdate();
		}
		else
		{
			PlaneUpdate();
		}
	}

	void SpriteUpdate()
	{
		// Sizes come from this camera's height, e.g. height 640 on a 1024x768 screen gives width
		// ceil(640 * 1.333) = 854.
		exPixelPerfectCamera pCam 
			= (sprite.renderCamera.GetComponent(typeof(exPixelPerfectCamera))) as exPixelPerfectCamera;
       
		//Dirty, constant time, m'kay
		sprite.customSize = (mode != ImageStretchEnum.None);
		switch (mode)
		{
			//Stretch Width and Height w/ proper AspectRatio
			case ImageStretchEnum.FitWidth:
				sprite.width = Mathf.CeilToInt(
					pCam.height * 
					((float)Screen.width / (float)Screen.height)
					);
				sprite.height = sprite.GetCurrentElement().trimRect.height;
				break;
			case ImageStretchEnum.FitHeight:
				sprite.width = sprite.GetCurrentElement().trimRect.width;
				sprite.height = pCam.height;
				break;
			//Stretch
			case ImageStretchEnum.FitWidthAndHeight:
				sprite.width = Mathf.CeilToInt(pCam.height *
					((float)Screen.width / (float)Screen.height)
					);
				sprite.height = pCam.height;
				break;
		}
	}

	void PlaneUpdate()
	{
		//If we don't have a mesh, try to find one
		if (filter == null)
		{
			if (target != null)
			{
				filter = target.GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
			}
			else
			{
				filter = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
			}
		}
		//If we don't have a camera, try to find one
		if (currCam == null)
		{
			findCamera();
		}

		Vector3 scale;
		Vector3 localPos;
		Vector3 camPos;
		Vector3 meshSize;
		Texture texture;
		float x, y;
		Camera cam = currCam;

		//Upper bounds
		camPos = cam.ViewportToWorldPoint(Vector3.one);
		//Transform space to Camera space
		camPos.x -= cam.transform.localPosition.x;
		camPos.y -= cam.transform.localPosition.y;

		// Extents are half sizes, so view half-size over mesh half-size is the scale, e.g. 5 / 0.5
		// = 10.
		meshSize = filter.sharedMesh.bounds.extents;
        texture = filter.renderer.sharedMaterial.mainTexture;
		// Without a texture the scale stays one, but alignment below still runs.
		scale = Vector3.one;
        //If we got texture, use it in scaling
        if (texture != null)
        {
			switch (mode)
			{
				//Stretch Width and Height w/ proper AspectRatio
				case ImageStretchEnum.FitWidth:
					x = camPos.x / meshSize.x;
					if (maintainAspectRatio)
					{
                        y = x * ((float)texture.height / (float)texture.width);
					}
					else
					{
						y = camPos.y / (zAsVertical ? meshSize.z : meshSize.y);
                        // Rounded up to a whole number, unlike the aspect-ratio branch.
                        y = Mathf.CeilToInt(y * ((float)texture.height / (float)Screen.height));
                    }
					scale = new Vector3(x, y, 1);
					break;
				case ImageStretchEnum.FitHeight:
					y = camPos.y / (zAsVertical ? meshSize.z : meshSize.y);
					if (maintainAspectRatio)
					{
                        x = y * ((float)texture.width / (float)texture.height);
					}
					else
					{
						x = camPos.x / meshSize.x;
                        x = Mathf.CeilToInt(x * ((float)texture.width / (float)Screen.width));
					}
					scale = new Vector3(x, y, 1);
					break;
				//Stretch according to larger axis
				case ImageStretchEnum.FitWidthAndHeight:
					if (maintainAspectRatio)
					{
						// Fits to whichever half-extent is larger and derives the other axis from
						// the texture ratio.
						if (camPos.x > camPos.y)
						{
							x = camPos.x / meshSize.x;
                            y = x * ((float)texture.height / (float)texture.width);
						}
						else
						{
							y = camPos.y / (zAsVertical ? meshSize.z : meshSize.y);
                            x = y * ((float)texture.width / (float)texture.height);
						}
                        scale = new Vector3(x, y, 1);
					}
					else
					{
						scale = new Vector3(camPos.x / meshSize.x, camPos.y / (zAsVertical ? meshSize.z : meshSize.y), 1);
					}
					break;
			}
		}

		localPos = trans.localPosition;
		// Always centred horizontally on the parent.
		localPos.x = 0;
		//Custom scale to compensate for texture edges
		if (customScale)
		{
			// Applied before alignment, so the edge offsets below use the adjusted scale.
			scale.x *= this.x;
			scale.y *= this.y;
		}
		switch (alignment)
		{
			case ImageAlignmentEnum.Top:
				// Moves down by the scaled half-height so the mesh's top edge meets the view's
				// top.
				localPos.y = camPos.y - (scale.y * (zAsVertical ? meshSize.z : meshSize.y));
				break;
			case ImageAlignmentEnum.Bottom:
				localPos.y = -camPos.y + (scale.y * (zAsVertical ? meshSize.z : meshSize.y));
				break;
			default: //Assume Center
				localPos.y = 0;
				break;
		}

		trans.localPosition = localPos;
		trans.localScale = scale;
	}

	//Called once a scene loads
	void OnLevelWasLoaded()
	{
		findCamera();
	}

	void findCamera()
	{
		GameObject go;
		Camera cam = null;
		// Tries the tagged camera first, then Camera.main, then the first entry in allCameras.
		go = GameObject.FindWithTag(cameraTag);
		if (go != null)
		{
			cam = go.camera;
		}
		if (cam == null)
		{
			cam = Camera.main;
		}
		if (cam == null)
		{
			cam = Camera.allCameras[0];
		}
		currCam = cam;
	}
}
