namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the result of Facebook operations.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets any error string if the result represents an error.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the dictionary of data with this result.
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw result.
        /// </summary>
        /// <value>The raw result.</value>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether the operation has been cancelled by the user.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled { get; }
    }
}
