using System;

namespace Bamboo.Progress {
    /// <summary>
    /// Represents the exception raised when a task is interrupted.
    /// </summary>
    [Serializable]
    public class InterruptedException : ApplicationException {

        /// <summary>
        /// Thrown to end a task when it is interrupted. The message is left to the base class.
        /// </summary>
        public InterruptedException() {
        }

        public InterruptedException(string message) : base(message) {
        }
    }
}
