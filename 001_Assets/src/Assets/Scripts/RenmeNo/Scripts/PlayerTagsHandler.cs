namespace PlayerTags
{
	public class PlayerTagsHandler
	{
		// Saved as PlayerDataManager's login status: 1 logs in with PlayerTags, 2 with Facebook.
		public enum LoginStatus
		{
			LOGGED_OUT = 0,
			PLAYER_TAG_LOGGED_IN = 1,
			FACEBOOK_LOGGED_IN = 2
		}

		public LoginStatus currentLoginStatus;
	}
}
