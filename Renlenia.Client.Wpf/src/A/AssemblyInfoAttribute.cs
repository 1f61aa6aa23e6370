/*
 * Attribute that takes one string argument, which the constructor ignores.
 */
using System;

namespace A
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
