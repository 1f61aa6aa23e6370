using System.Collections.Generic;

namespace Tea.Net
{
    /// <summary>
    /// TEA MESSAGE.
    /// </summary>
    public interface ITeaMessage
    {
        /// <summary>
        /// TEA events.
        /// </summary>
        ICollection<ITeaEvent> Events { get; }

        /// <summary>
        /// TEA user.
        /// </summary>
        TeaUser User { get; }
        
        /// <summary>
        /// TEA header.
        /// </summary>
        ITeaHeader Headers { get; }
    }
}
