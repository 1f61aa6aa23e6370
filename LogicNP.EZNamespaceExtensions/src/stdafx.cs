/*
 * Holds three internal string constants: BUILD_STR, VALUENAME and CONTNAME, the last null.
 */
namespace LogicNP.EZNamespaceExtensions
{
  internal class stdafx
  {
    internal const string BUILD_STR = "Build : 661405";
    internal const string VALUENAME = "ThreadingModel70";
    internal const string CONTNAME = null;
  }
}
