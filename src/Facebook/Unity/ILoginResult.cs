/*
 * Login result exposing the AccessToken produced by the login.
 */
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
