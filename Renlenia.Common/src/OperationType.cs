/*
 * Kinds of file operations, with Unknow at zero as the default.
 */
namespace Renlenia.Common
{
  public enum OperationType
  {
    Unknow = 0,
    Add,
    Edit,
    Rename,
    Move,
    Copy,
    Delete,
    Restore,
    Purge,
    Lock,
    Unlock
  }
}
