using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader
{   
	
	List<List<string>> _data;
	public List<List<string>> data { get{ return _data;} }
	
	string _text;
	
	/// <summary>
	/// When the asset is missing, data stays null, so callers must check it.
	/// </summary>
	public CSVReader(string assetName) {
		TextAsset t = Resources.Load<TextAsset>(assetName);
		if (t != null) {
			_text = t.text;
			init ();
		}
	}
	// Вот основная функция парсинга
	
	void init() {
		// Делим на строки
		string[] lines = _text.Split("\n"[0]);


		_data = new List<List<string>> ();
		
		// Records come from the line split, and cells from the tab split.
		for(int i = 0; i < lines.Length; i++) {
			int j;
			string[] chunks = lines[i].Split("\t"[0]);
			
			_data.Add ( new List<string> ());
			for (j = 0; j < chunks.Length;j++) {
				
				_data[i].Add(chunks[j]);
				int k;
				while((k = _data[i][j].LastIndexOf(",")) >= 0) {
					_data[i][j] = _data[i][j].Substring(0,k);
				} 
				// Drops everything from the first carriage return onward, so line endings don't
				// stay in the cell.
				while((k = _data[i][j].LastIndexOf("\r")) >= 0) {
					_data[i][j] = _data[i][j].Substring(0,k);
				} 
				
			}
		}
	}
}
