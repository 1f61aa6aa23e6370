namespace Renlenia.Common
{
  /// <summary>
  /// None is the zero value, so an unset open type reads as None.
  /// </summary>
  public enum FileOpenType
  {
    None = 0,
    Open,
    OpenWith,
    /// <summary>
    /// Opened as the user opens it (double click): the client may ask how to open a placeholder.
    /// </summary>
    AskUserToChoose,
    /// <summary>
    /// Opened with the program registered for its type.
    /// </summary>
    Default
  }
}
