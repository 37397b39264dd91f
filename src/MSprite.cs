/*
 * Wraps a GameObject's transform and renderer as flat 2D properties: world position, z rotation,
 * scale, alpha, sprite source and tint. Width and height measure the world-space renderer bounds
 * of the object together with all its MSprite children.
 */
using UnityEngine;

public class MSprite : MonoBehaviour {
	
	public virtual float x {
		get {return transform.position.x;}
		set {
			Vector3 pos = transform.position;
			// Sets world position and keeps y and z.
			pos.Set( value, pos.y, pos.z );
			transform.position = pos;
		}
	}
	
	public virtual float y {
		get {return transform.position.y;}
		set {
			Vector3 pos = transform.position;
			pos.Set( pos.x, value, pos.z );
			transform.position = pos;
		}
	}
	
	public virtual float rotation {
		get {return transform.rotation.eulerAngles.z;}
		set {
			// Setting rotation resets x and y rotation to zero.
			transform.rotation = Quaternion.Euler( 0, 0, value );
		}
	}
	
	public virtual float scaleX {
		get {return transform.localScale.x;}
		set {
			Vector3 v = transform.localScale;
			v.Set( value, v.y, v.z );
			transform.localScale = v;
		}
	}
	
	public virtual float scaleY {
		get {return transform.localScale.y;}
		set {
			Vector3 v = transform.localScale;
			v.Set( v.x, value, v.z );
			transform.localScale = v;
		}
	}
	
	public virtual float alpha {
		// Renderer.material gives this object its own material instance, so alpha changes affect
		// only this object.
		get {return GetComponent<Renderer>().material.color.a;}
		set {
			Color c = GetComponent<Renderer>().material.color;
			GetComponent<Renderer>().material.color = new Color( c.r, c.g, c.b, value );
		}
	}
	
	public virtual float width {
		get {
			// Starting at infinities lets the first bound found replace them.
			var left = float.PositiveInfinity;
			var right = float.NegativeInfinity;
			
			if(GetComponent<Renderer>()!=null){
				right = GetComponent<Renderer>().bounds.max.x;
				left = GetComponent<Renderer>().bounds.min.x;
			}
			
			// The result includes this object itself.
			var children = GetComponentsInChildren< MSprite >();
			if(children.Length == 0)
				return 0;
			
			foreach(MSprite child in GetComponentsInChildren< MSprite >()){
				if(child.GetComponent<Renderer>()!=null){
					if(child.GetComponent<Renderer>().bounds.max.x > right)
						right = child.GetComponent<Renderer>().bounds.max.x;
					if(child.GetComponent<Renderer>().bounds.min.x < left)
						left = child.GetComponent<Renderer>().bounds.min.x;
				}
			}
			
			// A parent spanning -1 to 1 with a child spanning -2 to 0.5 gives 1 minus -2, which is
			// 3.
			return right - left;
		}
	}
	
	public virtual float height {
		get {
			var bottom = float.PositiveInfinity;
			var top = float.NegativeInfinity;
			
			if(GetComponent<Renderer>()!=null){
				bottom = GetComponent<Renderer>().bounds.min.y;
				top = GetComponent<Renderer>().bounds.max.y;
			}
			
			var children = GetComponentsInChildren< MSprite >();
			if(children.Length == 0)
				return 0;
			
			foreach(MSprite child in GetComponentsInChildren< MSprite >()){
				if(child.GetComponent<Renderer>()!=null){
					if(child.GetComponent<Renderer>().bounds.max.y > top)
						top = child.GetComponent<Renderer>().bounds.max.y;
					if(child.GetComponent<Renderer>().bounds.min.y < bottom)
						bottom = child.GetComponent<Renderer>().bounds.min.y;
				}
			}
			
			return top - bottom;
		}
	}
	
	private string _src;
	
	public  string src{
		get {return _src;}
		set{
			// Loads the sprite by Resources path.
			_src = value;
			(GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>(src);
		}
	}

	/// <summary>
	/// Holds only the last tint set here, not the renderer's starting color.
	/// </summary>
	private Color _color;
	public Color color {
		get {return _color;}
		set {
			(GetComponent<Renderer>() as SpriteRenderer).color = _color = value;
		}
	}
}
