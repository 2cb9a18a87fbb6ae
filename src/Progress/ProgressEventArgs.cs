using System;

namespace Bamboo.Progress {
    /// <summary>
    /// Provides data for an event that is raised when an object's progress is reported.
    /// </summary>
    [Serializable]
    public class ProgressEventArgs : EventArgs {
        private long completed;
        private long total;

        /// <summary>
        /// Gets the value that the object reports as the amount of total it has completed.
        /// </summary>
        public long Completed {
            get { return completed; }
        }
        /// <summary>
        /// Gets an object that represents the total number of items.
        /// </summary>
        public long Total {
            get { return total; }
        }
        /// <summary>
        /// Gets the percentage of the completed work.
        /// </summary>
        public double Percentage {
            // This is a fraction, not a value out of 100. For example, 25 completed of 200 gives
            // 0.125. With a Total of zero, such as after the parameterless constructor, double
            // division gives NaN or infinity instead of throwing.
            get { return Convert.ToDouble(Completed) / Total; }
        }
        /// <summary>
        /// Gets or sets an optional value identifying the progress event.
        /// </summary>
        public object State { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the operation should be interrupted.
        /// </summary>
        public bool Interrupt { get; set; }

        /// <summary>
        /// Completed and Total both stay zero, so Percentage is NaN for arguments built this way.
        /// </summary>
        public ProgressEventArgs() {
        }
        /// <summary>
        /// The counts are fixed here because the properties have no setters. State and Interrupt
        /// remain settable by handlers.
        /// </summary>
        public ProgressEventArgs(long completed, long total) {
            this.completed = completed;
            this.total = total;
        }
    }
}
