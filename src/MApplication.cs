/*
 * A lazily created singleton holds app-wide state. Its constructor loads the profile and pushes
 * the sound and music volumes. resize() takes the screen minus any banner, picks a 1280×720 or
 * 720×1280 reference, derives scaleFactor and converts the area to world units through the main
 * camera.
 */
using UnityEngine;

public class MApplication {

	private static MApplication _instance;

	public static MApplication instance {
		get { if (_instance == null) { _instance = new MApplication();} return MApplication._instance;}
	}

	public int currentLevel = 0;
	public BaseProfile profile;
	public bool useStars = false;
	public Rect viewArea;
	public Rect worldViewArea;
	public float appWidth;
	public float appHeight;
	/// <summary>
	/// This initializer runs when the singleton is built; a missing or unparsable "banner" resource
	/// logs an error and yields false.
	/// </summary>
	public bool hasBanner = GetBannerFromFile ();
	public bool pause = false;
	public float scaleFactor = 1f;

	private MApplication() {
		profile = new BaseProfile();
		MSound.volume = profile.soundVolume;
		MMusic.volume = profile.musicVolume;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private static bool GetBannerFromFile() {
		try{
			string fileName = "banner";
			TextAsset file = Resources.Load(fileName) as TextAsset;
			return bool.Parse(file.text);
		}
		catch{
			Debug.LogError("Banner file not found");
			return false;
		}
		
	}
	
	public void resize() {

		if (hasBanner) { MBanner.resize (); }
		viewArea = new Rect();
		viewArea.Set(0, hasBanner?MBanner.height:0, Screen.width, Screen.height - (hasBanner?MBanner.height:0));
		
		if (Screen.width > Screen.height) {
			appWidth = 1280f;
			appHeight = 720f;
		} else {
			appWidth = 720f;
			appHeight = 1280f;
		}
		// Example: a 1920×1080 screen with no banner gives max(1.5, 1.5) = 1.5.
		scaleFactor = Mathf.Max(viewArea.width / appWidth, viewArea.height / appHeight);
		
		Camera.main.orthographicSize = 3.6f;
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
		
		worldViewArea = new Rect();
		// With orthographic size 3.6, a full screen maps to a world rect 7.2 units high.
		Vector3 a = Camera.main.ScreenToWorldPoint(new Vector3(viewArea.x, viewArea.y, 0));
		Vector3 b = Camera.main.ScreenToWorldPoint(new Vector3(viewArea.xMax, viewArea.yMax, 0));
		worldViewArea.Set(a.x, a.y, b.x - a.x, b.y - a.y);
	}
}
