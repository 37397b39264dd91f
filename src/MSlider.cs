using UnityEngine;

public class MSlider : MUIComponent {

	public delegate void Func( MSlider target );
	
	public SpriteRenderer fill;
	public Func onUpdate;
	
	private float fillWidth, fillHeight;
	private float _value;
	
	public float DefaultValue = -1;
	protected override void OnInit () {
		base.OnInit();
		if (GetComponent<Renderer>() != null) {
			// The fill draws one sorting order above the track.
			fill.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
			fill.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 1;
		}
		
		fillWidth = fill.sprite.rect.width;
		fillHeight = fill.sprite.rect.height;
		
		// A value of 0 or less leaves the slider at its initial value.
		if(DefaultValue > 0)
		{
			value = DefaultValue;
		}
	}
	
	public float value {
		get{return _value;}
		set{
			_value = value;
			// Crops the fill to the value fraction, at least 1 pixel wide. The pivot, half the full
			// width over the rect width, stays at the original centre: value 0.5 and width 200 give
			// a 100-pixel rect with pivot 1.0.
			Rect rect = new Rect( 0, 0, Mathf.Max( 1, _value * fillWidth ), fillHeight );
			fill.sprite = Sprite.Create(fill.sprite.texture, rect, new Vector2(0.5F*fillWidth/rect.width ,0.5f) );
		}
	}
	
	void OnMouseDrag(){
		if(fill!=null){
			Vector3 cursorDistance = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);

			float half = fillWidth * 0.5F;
			
			// Cursor offset from the slider centre, in sprite pixels, clamped to ±half the width.
			float cursorX = Mathf.Min( half, 
				                         Mathf.Max( -half, cursorDistance.x/transform.localScale.x / MApplication.instance.scaleFactor ) );
			
			// Measured from the left edge, so a cursor at the centre gives value 0.5.
			float cursorFillWidth = Mathf.Max(1, half + cursorX);
			_value = Mathf.Max( 0,
				                              Mathf.Min( 1, cursorFillWidth / fillWidth ) );
			
			Rect rect = new Rect( 0, 0, cursorFillWidth, fillHeight );
			// Same pivot rule as the value setter, so the left edge does not move.
			fill.sprite = Sprite.Create(fill.sprite.texture, rect, new Vector2( half/cursorFillWidth, 0.5f));
			if(onUpdate!=null)
				onUpdate(this);
		}
		
		
		
	}
	
}
