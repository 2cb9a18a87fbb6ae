using System;

namespace Bamboo {
    /// <summary>
    /// Base class for all named objects.
    /// </summary>
    [Serializable]
    public class NamedObject : INamable {
        /// <summary>
        /// Gets or sets a name for this object.
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Gets or sets a description for this object.
        /// </summary>  
        public virtual string Description { get; set; }
    }
}
