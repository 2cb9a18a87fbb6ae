namespace Bamboo.Progress {
    /// <summary>
    /// Represents the method that handles the Progress event of an object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A ProgressEventArgs object that contains the event data.</param>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
