/*
 * Scrolls this object, and optionally BackCamera, at the player's horizontal speed. When isLooping
 * is set, Start gathers the children that have renderers and sorts them left to right. It scales
 * the first to cover the world view and gives every part that scale, then lays the parts edge to
 * edge. Update then recycles the leftmost part to the right end once BackCamera stops seeing it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ScrollingScript : MonoBehaviour {


	public Vector2 speed = new Vector2(10, 10);
	public Vector2 direction = new Vector2(0, 1);
	public bool isLinkedToCamera = false;
	public bool isLooping = false;

	private List<Transform> backgroundPart;
	
	public virtual void Start() {
		if(isLooping){
			backgroundPart = new List<Transform>();
			
			for(int i = 0; i < transform.childCount; i++){
				Transform child = transform.GetChild(i);
				if(child.GetComponent<Renderer>() != null){
					backgroundPart.Add(child);
				}
			}
			
			// After sorting, index 0 is the leftmost part, which both layout and recycling rely
			// on.
			backgroundPart = backgroundPart.OrderBy(
				t=>t.position.x
				).ToList();

			{
			// The first part is sized and centred like a covering background, reset to scale 1
			// first.
			MSprite s = backgroundPart[0].GetComponent<MSprite>();
				s.scaleY = 1;
				s.scaleX = 1;

				float scale = Mathf.Max (MApplication.instance.worldViewArea.width / s.width, MApplication.instance.worldViewArea.height / s.height);
				s.scaleY = scale;
				s.scaleX = scale;

				s.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
				s.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;
				s.alpha = 1;
			}

			for(int i = 0; i< backgroundPart.Count; i++)
			{
				MSprite s = backgroundPart[i].GetComponent<MSprite>();
				float firstScale = backgroundPart[0].GetComponent<MSprite>().scaleX;
				backgroundPart[i].GetComponent<MSprite>().scaleY = firstScale;
				s.scaleX = firstScale;
			}

			// Each part is placed at the previous part's x plus its rendered width, all at the
			// first part's z; example: 12.8-wide parts at 0 land at 12.8 and 25.6.
			for(int i = 0; i < backgroundPart.Count - 1; i++){
				Transform thisBackPart = backgroundPart[i];
				
				Vector3 pos = thisBackPart.transform.position;
				
				Vector3 size = thisBackPart.GetComponent<Renderer>().bounds.max - thisBackPart.GetComponent<Renderer>().bounds.min;

				

				backgroundPart[i+1].position = new Vector3(pos.x+size.x,thisBackPart.position.y,backgroundPart[0].position.z);
			}
		}
	}

	public virtual void  Update(){

		// This overwrites speed every frame with the absolute x velocity of the object tagged
		// "Player", so vertical speed is always 0.
		speed = new Vector2(Mathf.Abs(GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity.x)*1, 0);


		Vector3 movement = new Vector3(speed.x*direction.x,speed.y*direction.y,0);
		movement *= Time.deltaTime;

		transform.Translate(movement);

		if(isLinkedToCamera)
		{
			GameObject.Find("BackCamera").GetComponent<Camera>().transform.Translate(movement);
		}
		if(isLooping){

			Transform firstChild = backgroundPart.FirstOrDefault();

			if(firstChild != null)
			{
				// When the leftmost part leaves BackCamera's view, it jumps past the last part's
				// right edge and moves to the end of the list. With parts at 0, 12.8 and 25.6, it
				// lands at 38.4. Reading backgroundPart[1] needs at least two parts.
				if (!firstChild.GetComponent<Renderer>().IsVisibleFrom(GameObject.Find("BackCamera").GetComponent<Camera>())){
					Transform lastChild = backgroundPart.LastOrDefault();

					Vector3 lastPosition = lastChild.transform.position;
					Vector3 lastSize = lastChild.GetComponent<Renderer>().bounds.max - lastChild.GetComponent<Renderer>().bounds.min;

					firstChild.position = new Vector3(lastPosition.x+lastSize.x,firstChild.position.y,backgroundPart[1].position.z);

					backgroundPart.Remove(firstChild);
					backgroundPart.Add(firstChild);

				}
			}

		}
	}
}
