/*
 * Contract for commands, each exposing a read-only RenleniaPath.
 */
namespace Renlenia.Common.Commands
{
  public interface ICommand
  {
    RenleniaPath RenleniaPath { get; }
  }
}
