namespace Renlenia.Common
{
  /// <summary>
  /// None is the zero value, so an unset open type reads as None.
  /// </summary>
  public enum FileOpenType
  {
    None = 0,
    Open,
    OpenWith
  }
}
