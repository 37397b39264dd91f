/*
 * Reads a file's bytes and uploads them as a multipart form in a coroutine. It then pulls the
 * returned link out of the reply text and passes it to OnUploaded subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class Converter : MonoBehaviour {

	private List<byte> bytes;
	public string Url;
	private WWW www;

	void Start () {
		bytes = new List<byte>();
	}

	public delegate void OnUploadedAction(string url);
	public event OnUploadedAction OnUploaded;

	public void GetFile (string fileName) {
		// Cleared first so repeated calls don't append to the previous file's bytes.
		bytes.Clear ();
		bytes.AddRange (File.ReadAllBytes (fileName));
		StartCoroutine (Upload ());
	}

	public IEnumerator Upload() {
		
		WWWForm form = new WWWForm ();
		form.AddBinaryData ("audioFile", bytes.ToArray ()
		                    , "PianistFriend.wav");

		www = new WWW("http://upload.clyp.it/upload",form);

		while (!www.isDone) {
			yield return www;
		}

		string raw = Encoding.Default.GetString (www.bytes);

		// Takes the first "Url" value, found by plain text search of the reply rather than by
		// parsing it, or null when a failed upload's reply has none.
		string[] urls = Substrings (raw, "\"Url\":\"", "\"", 0, StringComparison.OrdinalIgnoreCase);
		Url = urls.Length > 0 ? urls [0] : null;

		// Buffers are released only when someone is subscribed.
		if(OnUploaded != null) {
			OnUploaded(Url);

			bytes.Clear ();
			www = null;
			form = null;

			Resources.UnloadUnusedAssets ();
		}
	}

	/// <summary>
	/// Returns every text between a left and a right delimiter. For example, '"Url":"abc"' with the
	/// delimiters used above gives ["abc"]. Each search resumes after the right delimiter, and a
	/// left delimiter that is never closed ends the scan.
	/// </summary>
	public string[] Substrings (string str, string left, string right, int startIndex, StringComparison comparison = StringComparison.OrdinalIgnoreCase) {
		int pos1;
		var startPos = startIndex;
		var lst = new List<string>();

		while((pos1 = str.IndexOf(left, startPos, comparison)) != -1) {
			int rightStart = pos1 + left.Length;
			int pos2 = str.IndexOf(right, rightStart, comparison);

			if(pos2 == -1) {
				break;
			}

			int len = pos2 - rightStart;
			lst.Add(str.Substring(rightStart, len));
			startPos = pos2 + right.Length;
		}

		return lst.ToArray();
	}
		
}
