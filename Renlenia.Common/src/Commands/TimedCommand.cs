/*
 * Pairs a command with an expiry time; both are fixed at construction, and nothing here compares
 * the time with the current clock.
 */
using System;

namespace Renlenia.Common.Commands {
    /// <summary>
    /// 一个添加了过期时间的Command对象
    /// </summary>
    /// <typeparam name="T">Command类型</typeparam>
    public class TimedCommand<T> where T : ICommand {
        private readonly T command;
        /// <summary>
        /// Stored exactly as given.
        /// </summary>
        private readonly DateTime expireTime;

        public TimedCommand(T command, DateTime expireTime) {
            this.command = command;
            this.expireTime = expireTime;
        }

        /// <summary>
        /// 内含的Command对象
        /// </summary>
        public T Command {
            get { return command; }
        }

        /// <summary>
        /// 命令的过期时间
        /// </summary>
        public DateTime ExpireTime {
            get { return expireTime; }
        }
    }
}
