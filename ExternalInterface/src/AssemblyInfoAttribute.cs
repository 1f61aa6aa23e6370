/*
 * Custom attribute whose string constructor argument is accepted and discarded.
 */
using System;
namespace ExternalInterface
{
  class AssemblyInfoAttribute : Attribute
  {
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
