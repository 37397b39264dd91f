/*
 * Static banner size: width is the smaller screen dimension, height follows a 320 by 50 ratio.
 */
using UnityEngine;

public class MBanner {
	
	private static float _width;
	private static float _height;
	
	public static float width { get { return _width; }}
	public static float height { get { return _height; }}
	
	public static void resize(){		
		_width = Mathf.Min( Screen.width, Screen.height );
		_height = _width * 0.15625f; // 320 x 50
	}
}
