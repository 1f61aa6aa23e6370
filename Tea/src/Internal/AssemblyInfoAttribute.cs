/*
 * Declares an attribute whose constructor takes a string and discards it.
 */
using System;

namespace Internal
{
    /// <summary>
    /// 工程基础信息
    /// </summary>
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
