/*
 * Makes a UI element react to touches and the mouse by raycasting through the camera named
 * UICamera each frame. A press on the element shrinks it to 80 percent of its start scale and
 * calls onDown. A release restores the scale and calls onClick, and a cancel lets Update grow it
 * back. Touch fingers map to pressed objects in a dictionary shared by all buttons, and the mouse
 * uses one shared static object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MButton : MUIComponent {
	
	public delegate void Func(MButton target);
	
	public Func onClick;
	public Func onDown;

	private bool _enable = true;
	private bool flagCancel;
	public Vector2 baseScale;
	
	/// <summary>
	/// Object pressed by the mouse, shared by every button instance.
	/// </summary>
	public static GameObject button;
	public bool flagNoResizeCollider;
	public int indexBtn;
	/// <summary>
	/// fingerId to pressed button. Because it is static, whichever button's Update sees the release
	/// dispatches OnTouchEnded to the button that was pressed.
	/// </summary>
	public static Dictionary<int, GameObject> mapForTouch = new  Dictionary<int, GameObject>();

	
	public virtual void Start(){
		baseScale = transform.localScale;

		// Fits the collider once to the rendered width and height; a circle collider gets half the
		// width as radius.
		if(!flagNoResizeCollider){
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			if(box != null){
				box.size = new Vector2( width, height );
			}else{
				CircleCollider2D circle = GetComponent<CircleCollider2D>();
				if(circle != null){
					circle.radius = width * 0.5f;
				}
			}
		}
	}
	
	public virtual void Update(){	
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches)				
			{
				Ray centerRay = GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(touch.position);
				RaycastHit2D hitInfo = Physics2D.Raycast(centerRay.origin, centerRay.direction);
				// A finger is registered only by the button its ray hits when the touch begins.
				if(touch.phase == TouchPhase.Began && 
				   hitInfo.collider != null && 
				   hitInfo.collider.gameObject.Equals(gameObject)){
					Debug.Log("touch");
					mapForTouch.Add(touch.fingerId, gameObject);
					OnTouchBegan ();
				}
				
				// Every button's Update sees this phase; the first one removes the entry, so later
				// ones find nothing and send no second call.
				if(touch.phase == TouchPhase.Ended)				                                       
				{
					GameObject button;
					mapForTouch.TryGetValue (touch.fingerId, out button);
					mapForTouch.Remove(touch.fingerId);

					if(button!=null)
						button.GetComponent<MButton>().OnTouchEnded ();
				}
				
				if(touch.phase == TouchPhase.Canceled){
					GameObject button; 
					mapForTouch.TryGetValue (touch.fingerId, out button);
					mapForTouch.Remove(touch.fingerId);
					
					if(button!=null)
						button.GetComponent<MButton>().OnTouchCanceled ();
				}
				
				// Sliding off the pressed button drops the finger and cancels, so lifting it later
				// gives no click.
				if(touch.phase == TouchPhase.Moved && hitInfo.collider!=null){
					GameObject button; 
					mapForTouch.TryGetValue (touch.fingerId, out button);
					if(hitInfo.collider.gameObject.Equals(button)) OnTouchMoved ();
					else
					{
						mapForTouch.Remove (touch.fingerId);
						if(button!=null)
							button.GetComponent<MButton>().OnTouchCanceled ();
					}
				}
			}
		}else{
			if (Input.GetMouseButtonDown (0))
			{
				Ray centerRay = GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				RaycastHit2D hitInfo = Physics2D.Raycast(centerRay.origin, centerRay.direction);
				if(hitInfo.collider != null && hitInfo.collider.gameObject.Equals(gameObject)){
					OnTouchBegan ();
					button = gameObject;
				}
			}
			// While the mouse is held, a ray that misses the pressed object clears the shared
			// reference and cancels this button.
			if (Input.GetMouseButton (0))
			{
				Ray centerRay = GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				RaycastHit2D hitInfo = Physics2D.Raycast(centerRay.origin, centerRay.direction);
				if(hitInfo.collider != null && hitInfo.collider.gameObject.Equals(button))
				{
					OnTouchMoved();
				}
				else
				{
					button = null;
					OnTouchCanceled ();
				}
			}
			if (Input.GetMouseButtonUp (0))
			{
				if(null!=button){
					button.GetComponent<MButton>().OnTouchEnded ();
					button = null;
				}
			}
		}
		
		
		
				
		// Grows 3 percent a frame from 0.8 of base: after 8 frames it passes base by about 1
		// percent, then snaps to baseScale.x on the next frame.
		if(flagCancel){
			if(scaleX < baseScale.x){
				scaleY = scaleX = scaleY * 1.03f;
			}else{
				scaleY = scaleX = baseScale.x;
				flagCancel = false;
			}
		}
	}
	
	public void OnTouchMoved () {
		
	}
	
	public void OnTouchEnded () {		
		// Both axes are set from baseScale.x.
		scaleY=scaleX = baseScale.x;
		if(onClick!=null)
			onClick( this );
	}
	
	public void OnTouchCanceled () {
		flagCancel = true;
	}

	public void OnTouchBegan () {
		scaleY=scaleX = baseScale.x * 0.8f;
		if(onDown!=null)
			onDown( this );
	}

	/// <summary>
	/// Disabling dims to half alpha and turns off the Collider2D, so raycasts no longer hit the
	/// button.
	/// </summary>
	public bool enable {
		get {return _enable;}
		set{
			_enable = value;
			var collider = GetComponent(typeof(Collider2D)) as Collider2D;
			if(enable){
				alpha = 1;
				collider.enabled = true;
			}else{
				alpha = 0.5f;
				collider.enabled = false;
			}
		}
	}
}
