/*
 * Kinds of message, numbered from Info at zero through Question.
 */
namespace Renlenia.Common
{
  public enum MessageLevel
  {
    Info = 0,
    Success,
    Warning,
    Error,
    Question
  }
}
