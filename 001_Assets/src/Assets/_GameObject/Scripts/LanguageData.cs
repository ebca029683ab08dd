using System.Collections.Generic;
using System.Xml.Serialization;

public enum LanguageType
{
	EN,
	CN
}

// One text of the game: its key and its words (XML/lang).
public class LanguageData
{
	[XmlAttribute]
	public string Key;

	[XmlText]
	public string Value;
}

// The words of one language.
public class LanguageList
{
	[XmlAttribute]
	public string languageID;

	[XmlArrayItem("Text")]
	public List<LanguageData> wordList = new List<LanguageData>();
}

// The root of XML/lang: every language's words.
public class LanguageContainer
{
	[XmlArrayItem("Language")]
	public List<LanguageList> languageList = new List<LanguageList>();
}
