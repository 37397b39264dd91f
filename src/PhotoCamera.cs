/*
 * Shows the camera feed on this RawImage. On request, it captures the screen above the banner as a
 * PNG, stops the camera and moves from step 3 to step 4. The Objs are hidden for the captured
 * frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PhotoCamera : MonoBehaviour {

	public GameObject[] Objs;

	public Image Banner;

	public GameObject Step3;
	public GameObject Step4;

	private RawImage cameraTexture;
	private WebCamTexture webCameraTexture;

	public static byte[] screenshot;
	public Texture2D screenshotTexture;

	public RawImage image;

	void Start () {
		cameraTexture = GetComponent<RawImage> ();
		ShowCamera ();
	}

	public void ShowCamera () {
		string cameraName = string.Empty;

		for (int i = 0; i < WebCamTexture.devices.Length; i++) {

			// The last front-facing device in the list is chosen; the requested size is the screen
			// size.
			if (WebCamTexture.devices [i].isFrontFacing == true) {
				cameraName = WebCamTexture.devices [i].name;
			}
		}

		webCameraTexture = new WebCamTexture (cameraName, Screen.width, Screen.height);
		cameraTexture.texture = webCameraTexture;

		webCameraTexture.Play ();
	}

	public void TakePicture () {
		foreach (GameObject Obj in Objs) {
			Obj.SetActive (false);
		}

		StartCoroutine (takePicture());
	}

	private IEnumerator takePicture () {

		// Waiting for the end of the frame lets ReadPixels read a fully rendered frame with Objs
		// hidden.
		yield return new WaitForEndOfFrame ();

		int width = Screen.width;
		int height = Screen.height;

		screenshotTexture = new Texture2D (width, height-(int)Banner.rectTransform.rect.height, TextureFormat.RGB24, false);
		// ReadPixels counts rows from the bottom. With a 1920-pixel screen and a 200-pixel banner,
		// it reads 1720 rows starting at row 200, leaving out a bottom strip as tall as the
		// banner.
		screenshotTexture.ReadPixels (new Rect(0, (int)Banner.rectTransform.rect.height, width, height-(int)Banner.rectTransform.rect.height), 0, 0);
		screenshotTexture.Apply ();

		// Kept in a static field so other scripts can read the PNG bytes.
		screenshot = screenshotTexture.EncodeToPNG ();

		webCameraTexture.Stop ();
		webCameraTexture = null;

		foreach (GameObject Obj in Objs) {
			Obj.SetActive (true);
		}

		Step3.SetActive (false);
		Step4.SetActive (true);

		image.texture = screenshotTexture;
	}
}
