/*
 * Graph call result offering the response as an object list or a texture.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }

        Texture2D Texture { get; }
    }
}
