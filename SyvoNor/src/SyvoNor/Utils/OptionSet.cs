namespace SyvoNor.Utils
{
    /// <summary>
    /// Command-line option parser; the parsing is Mono.Options' (options given as -name=value,
    /// --name=value or /name=value).
    /// </summary>
    public class OptionSet : Mono.Options.OptionSet
    {
    }
}
