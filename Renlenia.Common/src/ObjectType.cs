/*
 * Object kinds as enum values, with matching lowercase string constants.
 */
namespace Renlenia.Common
{
  public enum ObjectType
  {
    FILE = 0,
    DIRECTORY
  }

  public static class ObjectTypeString
  {
    public const string FILE = "file";
    public const string DIRECTORY = "directory";
  }
}
