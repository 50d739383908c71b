/*
 * Share result exposing the ID string of the created post.
 */
namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
