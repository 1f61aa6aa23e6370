/*
 * Plugin contract, ranked by Priority, covering sandbox support, resolving content conflicts
 * between two files, and excluding paths from sync.
 */
namespace Renlenia.Common.Plugins
{
  public interface INsSandboxPlugin
  {
    int Priority { get; }

    bool IsSandboxSupported(NSSandbox sandbox);

    bool CanResolveConflictContent(RenleniaPath nsPath);

    string ResolveContentConflict(string fileA, string fileB);

    bool ShouldNotSync(RenleniaPath nsPath);
  }
}
