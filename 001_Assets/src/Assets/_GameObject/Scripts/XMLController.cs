using UnityEngine;
using System.IO;
using System.Xml.Serialization;

// Reads the game's XML data files (Resources text assets) into their container classes.
public static class XMLController
{
	public static T LoadByResources<T>(string _path)
	{
		TextAsset asset = Resources.Load<TextAsset>(_path);
		if (asset == null)
		{
			Debug.LogError("XMLController : No XML at Resources/" + _path);
			return default(T);
		}
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(asset.text))
		{
			return (T)serializer.Deserialize(reader);
		}
	}
}
