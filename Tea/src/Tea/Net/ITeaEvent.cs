using System;

namespace Tea.Net
{
    /// <summary>
    /// TEA event.
    /// </summary>
    public interface ITeaEvent
    {
        /// <summary>
        /// Event name.
        /// </summary>
        string EventName { get; }

        /// <summary>
        /// Event parameters.
        /// </summary>
        string Params { get; }

        /// <summary>
        /// Event timestamp.
        /// </summary>
        long TimeStamp { get; }
        
        /// <summary>
        /// Event callback.
        /// </summary>
        Action Callback { get;  }
    }
}
