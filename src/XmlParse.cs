using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes an XML file of the Resources folder with XmlSerializer. The path has no
/// extension, as for Resources.Load.
/// </summary>
public class XmlParse
{
	private string path;

	public XmlParse(string path) {
		this.path = path;
	}

	public T Load<T>() {
		TextAsset asset = Resources.Load<TextAsset>(path);
		using (StringReader reader = new StringReader(asset.text)) {
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}

	public void Save(object obj) {
		using (StreamWriter writer = new StreamWriter(Path.Combine(Application.dataPath, "Resources", path + ".xml"))) {
			new XmlSerializer(obj.GetType()).Serialize(writer, obj);
		}
	}
}
