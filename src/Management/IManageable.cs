namespace Bamboo.Management {
    /// <summary>
    /// Defines basic contract for objects that can be manageable.
    /// </summary>
    public interface IManageable {
        /// <summary>
        /// Gets or sets the unique identifier of the current object.
        /// </summary>
        object Id { get; set; }
    }
}
