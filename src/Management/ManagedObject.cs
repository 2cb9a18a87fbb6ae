namespace Bamboo.Management {
    /// <summary>
    /// Base class for all manageable objects.
    /// </summary>
    [System.Serializable]
    public class ManagedObject : IManageable {
        /// <summary>
        /// Gets or sets the unique identifier of the current object.
        /// </summary>
        public virtual object Id { get; set; }
    }
}
