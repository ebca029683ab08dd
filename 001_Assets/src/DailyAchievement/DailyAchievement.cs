using System.Collections.Generic;
using System.Xml.Serialization;

namespace Achievement.DailyAchievements
{
	// One daily achievement (XML/DailyAchievements): what to do (achievementType, count times),
	// its language keys, its coin reward, and whether only the full game offers it ("Premium").
	public class DailyAchievement
	{
		[XmlAttribute]
		public string id;
		public string name;
		public string description;
		public string achievementType;
		public string count;
		public string reward;
		public string availability;
	}

	// The root of XML/DailyAchievements.
	public class DailyAchievementContainer
	{
		[XmlArrayItem("DailyAchievement")]
		public List<DailyAchievement> dailyAchivementList = new List<DailyAchievement>();
	}
}
