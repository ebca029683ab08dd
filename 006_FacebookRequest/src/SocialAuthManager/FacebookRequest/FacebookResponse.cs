/*
 * Response type that adds an access-token string to the standard response.
 */
using RenmeNo.GenericLogics;
namespace RenmeNo.SocialAuthManager
{
	public class FacebookResponse : StandardResponse 
	{
		string _accessToken;

		public string accessToken {
			get {
				return _accessToken;
			}
			set {
				_accessToken = value;
			}
		}
		
	}
}
