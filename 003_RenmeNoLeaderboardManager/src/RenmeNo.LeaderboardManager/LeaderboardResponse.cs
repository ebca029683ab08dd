/*
 * Adds nothing to StandardResponse; its only member is an empty constructor.
 */
using RenmeNo.HttpDelegate;
using RenmeNo.GenericLogics;

namespace RenmeNo.LeaderboardManager
{
	public class LeaderboardResponse : StandardResponse
	{
		public LeaderboardResponse ()
		{
		}
	}
}
