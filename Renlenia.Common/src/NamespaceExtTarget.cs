namespace Renlenia.Common
{
  /// <summary>
  /// MyComputer is the zero value and the default target.
  /// </summary>
  public enum NamespaceExtTarget
  {
    MyComputer = 0,
    Desktop,
    /// <summary>
    /// Shown as a folder library in the navigation pane.
    /// </summary>
    DirectoryLibrary
  }
}
