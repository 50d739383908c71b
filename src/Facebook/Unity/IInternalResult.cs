/*
 * Assembly-internal result that also carries a callback ID string.
 */
namespace Facebook.Unity
{
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}
