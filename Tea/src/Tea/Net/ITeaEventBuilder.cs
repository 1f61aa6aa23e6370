using System;

namespace Tea.Net
{
    /// <summary>
    /// Event builder.
    /// </summary>
    public interface ITeaEventBuilder
    {
        /// <summary>
        /// Append long param.
        /// </summary>
        /// <param name="paramName">Param name.</param>
        /// <param name="paramValue">Param value.</param>
        /// <returns>The event builder.</returns>
        ITeaEventBuilder AddLongParam(string paramName, long paramValue);

        /// <summary>
        /// Append int param.
        /// </summary>
        /// <param name="paramName">Param name.</param>
        /// <param name="paramValue">Param value.</param>
        /// <returns>The event builder.</returns>
        ITeaEventBuilder AddIntParam(string paramName, int paramValue);

        /// <summary>
        /// Append string param.
        /// </summary>
        /// <param name="paramName">Param name.</param>
        /// <param name="paramValue">Param value.</param>
        /// <returns>The event builder.</returns>
        ITeaEventBuilder AddStringParam(string paramName, string paramValue);

        /// <summary>
        /// Build TEA event.
        /// </summary>
        /// <param name="callback">Event callback.</param>
        /// <returns></returns>
        ITeaEvent Build(Action callback = null);
    }
}
