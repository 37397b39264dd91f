/*
 * Once a banner can be shown, sets the main panel's pivot to the top and reduces its height by the
 * banner height. It also pivots the banner panel at the bottom with that height, then stops.
 * AndroidScreenInfo reads display metrics once through the Android Java bridge and derives a
 * physical diagonal used to flag tablets.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
 public RectTransform bannerPanel;
 public RectTransform mainPanel;
 public RectTransform background;

 private bool isResized;

 private RectTransform canvas;

 private float ScreenSizeDelta
 {
  // Canvas units per screen pixel; for example, a 1920-unit-tall canvas on a 960-pixel screen
  // gives 2.
  get { return canvas.sizeDelta.y / Screen.height; }
 }

 private bool isTablet
 {
  get { return AndroidScreenInfo.isTablet; }
 } 

 /// <summary>
 /// 50 dp converted to canvas units; for example, at density 3 with a ratio of 0.5 this gives 50 *
 /// 3 * 0.5 = 75.
 /// </summary>
 private float bannerHeight
 {
  get
  {
   float density = AndroidScreenInfo.Density;  
   return bannerSizeInDP * density * ScreenSizeDelta;
  }
 }

 private float bannerSizeInDP
 {
  get 
  { 
   return 50;
  }
 }

 private bool useBanner
 {
  get
  {
   return AdsManager.Instance != null && Application.internetReachability != NetworkReachability.NotReachable && MApplication.instance.hasBanner;
  }
 }

 private void Awake()
 {
  
 }

 private void Start()
 {
  // The root's RectTransform is taken as the canvas whose height ScreenSizeDelta divides by the
  // screen's pixel height.
  canvas = transform.root as RectTransform;
  ResizeBackground();
 }

 private void ResizeBackground()
 {
  
 }

 private void Update()
 {
  // Checked every frame because connectivity and ad availability can change after Start. isResized
  // makes the layout change happen only once.
  if (useBanner && !isResized)
  {
   mainPanel.pivot = new Vector2(0.5f, 1);
   mainPanel.sizeDelta = new Vector2(0, -bannerHeight);

   bannerPanel.pivot = new Vector2 (0.5f, 0);
   bannerPanel.sizeDelta = new Vector2 (0, bannerHeight);
   isResized = true;
  }
 }

}
public static class AndroidScreenInfo
{
 public static float Density { get; private set;}
 public static int DensityDPI { get; private set;}
 public static int HeightPixels { get; private set;}
 public static int WidthPixels { get; private set;}
 public static float ScaledDensity { get; private set;}
 public static float XDPI { get; private set;}
 public static float YDPI { get; private set;}
 public static bool isTablet { get; private set; }
 public static float size { get; private set; }

 /// <summary>
 /// Runs on first access to any member and queries Android's DisplayMetrics through Unity's Java
 /// bridge.
 /// </summary>
 static AndroidScreenInfo () 
 {
  AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
  AndroidJavaObject displayMetrics=new AndroidJavaObject("android.util.DisplayMetrics");
  AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
  AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
  AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
  defaultDisplay.Call("getMetrics", displayMetrics);

  Density = displayMetrics.Get <float> ("density");
  DensityDPI = displayMetrics.Get <int> ("densityDpi");
  HeightPixels = displayMetrics.Get <int> ("heightPixels");
  WidthPixels = displayMetrics.Get <int> ("widthPixels");
  ScaledDensity = displayMetrics.Get <float> ("scaledDensity"); 
  XDPI = displayMetrics.Get <float> ("xdpi");
  YDPI = displayMetrics.Get <float> ("ydpi");

  // xdpi and ydpi are replaced by densityDpi when the ratio falls outside 0.75 to 1.25. For
  // example, xdpi 160 with densityDpi 480 gives a ratio of 3 and is replaced.
  if (DensityDPI / XDPI > 1.25f || DensityDPI / XDPI < 0.75f)
  {
   XDPI = DensityDPI;
  }

  if (DensityDPI / YDPI > 1.25f || DensityDPI / YDPI < 0.75f)
  {
   YDPI = DensityDPI;
  }


  // Pixels divided by dpi give inches, and a diagonal of 7 inches or more counts as a tablet. For
  // example, 1200x1920 at 320 dpi is 3.75 by 6 inches, about 7.08.
  float x = WidthPixels / XDPI;
  float y = HeightPixels / YDPI;
  size = Mathf.Sqrt(x*x + y*y);
  isTablet = size >= 7 ? true : false;
 }
}
