/*
 * Abstract base for commands that come from the server's downstream side; it only holds the target
 * path, set once at construction.
 */
namespace Renlenia.Common.Commands {
    /// <summary>
    /// 来自服务器下游的命令
    /// </summary>
    public abstract class DownstreamCommand : ICommand {
        private readonly RenleniaPath nsPath;

        /// <param name="nsPath">命令操作的目标文件/目录的路径，绝对路径目</param>
        protected DownstreamCommand(RenleniaPath nsPath) {
            this.nsPath = nsPath;
        }
        public RenleniaPath RenleniaPath {
            get { return nsPath; }
        }
    }
}
