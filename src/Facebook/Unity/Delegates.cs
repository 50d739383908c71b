namespace Facebook.Unity
{
    /// <summary>
    /// InitDelegate takes no arguments, so a failed init cannot be detected through it alone.
    /// </summary>
    public delegate void InitDelegate();

    /// <summary>
    /// isUnityShown is false when the Facebook UI hides the game, so pause and resume can key off
    /// it.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>
    /// Completion handler for all methods that do server round trips with an IResult parameter.
    /// </summary>
    /// <param name="result">Result depends on the method, see the method's documentation for more details.</param>
    /// <typeparam name="T">Result type that extends IResult.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
