// Stand-in for the Facebook Unity SDK types that src/Facebook/Unity files name but do not hold:
// IFacebook, IFacebookCallbackHandler, IAppInviteResult and AccessToken (names only, enough for
// those files to compile).
namespace Facebook.Unity
{
    public interface IFacebook
    {
    }

    public interface IFacebookCallbackHandler
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
    }
}
