namespace CompleteCSharpSample
{
    /// <summary>
    /// This enum defines values with a 3rd state besides true/false.
    /// </summary>
    public enum OptionalBool
    {
        /// <summary>
        /// Defines the undefined state (3rd state).
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Defines the false state.
        /// </summary>
        False = 0,

        /// <summary>
        /// Defines the true state.
        /// </summary>
        True = 1,
    }

    /// <summary>
    /// This delegate can be used to hook up notifications about the node changing
    /// to the Started state.
    /// </summary>
    /// <param name="sender">This parameter can be used to query the method on
    /// the node which triggered the event.</param>
    public delegate void StartedEventDelegate(IStartableNode sender);

    /// <summary>
    /// This delegate can be used to hook up notifications about the first successful
    /// resize event happening.
    /// </summary>
    /// <param name="sender">This parameter can be used to query the method on
    /// the node which triggered the event.</param>
    /// <param name="rectangle">The rectangle resulting from the resize.</param>
    public delegate void InitialResizeFinishedEventDelegate(ISizeRestorer sender, System.Drawing.Rectangle rectangle);
}
