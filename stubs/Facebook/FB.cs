// Stand-in for the Facebook SDK (placeholder until the sign-in stand-in lands).
namespace IFacebook
{
    public static class FB
    {
        public static bool IsLoggedIn
        {
            get { return false; }
        }
    }
}
