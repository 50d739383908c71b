/*
 * App request result exposing a request ID and a sequence of recipient strings.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}
