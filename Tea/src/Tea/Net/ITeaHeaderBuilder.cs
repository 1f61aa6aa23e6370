using System.Collections.Generic;

namespace Tea.Net
{
    /// <summary>
    /// Header builder.
    /// </summary>
    public interface ITeaHeaderBuilder
    {
        /// <summary>
        /// Add custom headers
        /// </summary>
        /// <param name="name">Header name.</param>
        /// <param name="value">Header value.</param>
        /// <returns></returns>
        ITeaHeaderBuilder AddCustomHeader(string name, object value);
        /// <summary>
        /// Add custom headers
        /// </summary>
        ITeaHeaderBuilder AddCustomHeaders(IDictionary<string, object> headers);
        /// <summary>
        /// Build an tea header.
        /// </summary>
        /// <returns>An header.</returns>
        ITeaHeader Build();
    }
}
