using System;

namespace Helpers
{
    /// <summary>
    /// Wraps an instance of <see cref="System.Action"/> so it can be replaced after being shared.
    /// </summary>
    internal class ActionHolder
    {
        public ActionHolder(Action action)
        {
            Action = action;
        }

        /// <summary>
        /// Watchers share this holder, so replacing Action takes effect for them without
        /// subscribing again.
        /// </summary>
        public Action Action { get; set; }
    }
}
