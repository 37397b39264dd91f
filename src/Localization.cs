using UnityEngine;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Texts by key, from an XML text asset whose entries hold one element per language code:
/// &lt;text key="play"&gt;&lt;en&gt;Play&lt;/en&gt;&lt;/text&gt;.
/// </summary>
public class Localization
{
 private static XElement dictionary;
 private static string language = "en";

 public static void setDictionary(string path)
 {
  TextAsset asset = Resources.Load<TextAsset>(path);
  dictionary = XElement.Parse(asset.text);
 }

 /// <summary>
 /// The language code is the text of the named asset, as "banner" and "AppURL" are read.
 /// </summary>
 public static void setLanguage(string assetName)
 {
  TextAsset asset = Resources.Load<TextAsset>(assetName);
  language = asset.text.Trim();
 }

 /// <summary>
 /// A key with no entry for the language, or asked before the menu has set the dictionary, comes
 /// back as itself.
 /// </summary>
 public static string getText(string key)
 {
  XElement entry = dictionary == null ? null : dictionary.Elements("text").FirstOrDefault(e => (string)e.Attribute("key") == key);
  XElement text = entry == null ? null : entry.Element(language);
  return text == null ? key : text.Value;
 }
}
