/*
 * Displays the combo count held in the static comboNumber, which other scripts increment. Each
 * change to a count of 1 or more restores the text to full alpha and a fixed viewport spot. The
 * text then drifts up and fades. When 3 seconds pass without a new hit, a chain longer than one
 * shows a summary on resultadoFinal for 2 seconds, and the counter resets to 0.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class combos : MonoBehaviour {

	[System.NonSerialized]
	public static int comboNumber;
	
	public GameObject resultadoFinal;
	
	private Vector3 posicion;
	
	private int temp;
	private exSpriteFont sprite;
	private exSpriteFont spriteResultado;
	private float count;
	private float count2;
	private Color _color;
	private Color _colorOutline;
	private bool desaparecer;
	
	private exViewportPosition propiedades;
	
	public combos()
	{
		// temp starts at a value comboNumber never holds at first, so the first Update always runs
		// the change branch.
		temp=11000;
		count=3;
		count2=3;
	}

	public virtual void Start () 
	{
		comboNumber=0;
		posicion = transform.position;
		sprite=GetComponent<exSpriteFont>();
		propiedades=GetComponent<exViewportPosition>();
		spriteResultado=resultadoFinal.GetComponent<exSpriteFont>();
		_color = sprite.topColor;
		_colorOutline= sprite.outlineColor;
	}
	
	public virtual void Update () 
	{
	
		if(comboNumber!=temp)
		{
			if(comboNumber<1)
			{
				sprite.text=string.Empty;
				temp=comboNumber;
			}
			else
			{
				_color.a=1;
				_colorOutline.a=1;
				sprite.topColor=_color;
				sprite.botColor=_color;
				sprite.outlineColor=_colorOutline;
				// A single hit gets no "Hit" text; only counts of 2 or more are written.
				if(comboNumber>1)
					sprite.text=comboNumber+" Hit";
				posicion.z=-113.91f;
				count=3;
				propiedades.x=0.13f;
				propiedades.y=0.72f;
				
				temp=comboNumber;
			}
			
		}
		
		if(comboNumber>0)
		{
			propiedades.y+=0.03f*Time.deltaTime;
			
			count-=1*Time.deltaTime;
			// The fill alpha falls 0.3 per second, leaving about 0.1 when the 3-second count runs
			// out.
			_color.a-=0.3f*Time.deltaTime;
			_colorOutline.a-=0.4f*Time.deltaTime;
			sprite.topColor=_color;
			sprite.botColor=_color;
			sprite.outlineColor=_colorOutline;
			if(!(count>=0))
			{
				if(comboNumber>1)
				{
					// Four hits give "4x Hit chain" with 200 on the next line.
					spriteResultado.text=comboNumber+"x Hit chain\n"+(comboNumber*50);
					spriteResultado.animation.Play("scale");
					desaparecer=true;
				}
				// Setting the counter to 0 makes the next frame see a change and clear the combo
				// text.
				comboNumber=0;
				count2=2;
			}
		}
		
		if(desaparecer)
		{
			count2-=1*Time.deltaTime;
			if(!(count2>=0))
			{
				spriteResultado.text=string.Empty;
				desaparecer=false;
			}
		}
	
	}

}
