/*
 * Base for scenes: on Start it records the screen size, resizes the application, builds the GUI
 * through InitGui and then resizes every MUIComponent. OnGUI repeats the resize chain when the
 * screen size changes and draws the banner at the bottom when enabled. Escape calls OnBackClick.
 */
using UnityEngine;

public class MScene : MonoBehaviour {
	
	private Vector2 screenSize;
	public GameObject back;
	
	protected virtual void Start () {
		screenSize = new Vector2();
		resizeBase();
		// Runs between the base resize and the component resize, so components made here are
		// resized too.
		InitGui();
		resizeGUI();
	}
	
	protected virtual void InitGui(){
	}
	
	protected virtual void OnResize(){
	}
	
	protected virtual void OnUpdate(){
	}
	
	protected virtual void OnBackClick(){
	}
	
	void OnGUI(){
		// Comparing with the stored size makes the resize run once per change instead of every GUI
		// event.
		if(screenSize.x != Screen.width || screenSize.y != Screen.height){
			resize();
		}
		
		
		if(MApplication.instance.hasBanner){
			GUI.DrawTexture( new Rect( 0, Screen.height-MBanner.height, Screen.width, MBanner.height ), MAssets.getTexture("banner/banner") );
		}
	}
	
	void Update(){
		OnUpdate();
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClick();
		}
	}
	
	private void resize(){
		resizeBase();
		resizeGUI();
		OnResize();
	}
	
	private void resizeBase(){
		screenSize.Set( Screen.width, Screen.height );
		MApplication.instance.resize();
	}
	
	private void resizeGUI(){
		MUIComponent[] components = (MUIComponent[])GameObject.FindObjectsOfType(typeof(MUIComponent));

		foreach(MUIComponent component in components){
			component.OnResize();
		}
	}
	
	/// <summary>
	/// These look up the object by name and assume an active one with that name exists.
	/// </summary>
	public MButton getButton(string name){
		return GameObject.Find(name).GetComponent<MButton>();
	}
	public MLabel getLabel(string name){
		return GameObject.Find(name).GetComponent<MLabel>();
	}
	public MSprite getSprite(string name){
		return GameObject.Find(name).GetComponent<MSprite>();
	}
	public MSound getSound(string name){
		return GameObject.Find(name).GetComponent<MSound>();
	}
	public MSlider getSlider(string name){
		return GameObject.Find(name).GetComponent<MSlider>();
	}
}
