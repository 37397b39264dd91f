using UnityEngine;
using System.Collections.Generic;
/*
  Cache asset objects to persist on scene transition
*/
public class MAssets {
	
	private static Dictionary<string, Texture2D> textures;
	
	/// <summary>
	/// Each key is loaded from Resources once and then served from the cache. A missing resource is
	/// cached as null.
	/// </summary>
	public static Texture2D getTexture( string key ) {
		if(textures == null) textures = new Dictionary<string, Texture2D>();
		
		if(!textures.ContainsKey(key))
			textures.Add( key, (Texture2D)Resources.Load(key) );
		
		return textures[key];
	}
	
}
