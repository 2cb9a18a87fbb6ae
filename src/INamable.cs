namespace Bamboo {
    /// <summary>
    /// Defines a basic contract for objects that should be named.
    /// </summary>
    public interface INamable {
        /// <summary>
        /// Gets or sets a name for this object.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets or sets a description for this object, kept alongside its name.
        /// </summary>
        string Description { get; set; }
    }
}
