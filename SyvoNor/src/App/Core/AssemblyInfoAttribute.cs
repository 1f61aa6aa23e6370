/*
 * Attribute that can go on any code element and takes one string argument, which it does not
 * store.
 */
using System;

namespace App.Core
{
    [AttributeUsage(AttributeTargets.All)]
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
