using System;
using log4net;

namespace RenleniaClient.Upgrade
{
    /// <summary>
    /// An update of one named component: PrepareUpdate finds the version in place, and UpdateCore
    /// installs a newer one.
    /// </summary>
    public abstract class UpdateTaskBase
    {
        protected UpdateTaskBase(string name)
        {
            Name = name;
            Logger = LogManager.GetLogger(GetType());
        }

        public string Name { get; }

        /// <summary>
        /// The version in place, set by PrepareUpdate.
        /// </summary>
        public Version CurrentVersion { get; protected set; }

        protected ILog Logger { get; }

        /// <summary>
        /// Installs versionInfo when it is newer than the version in place. Returns false when
        /// preparing fails, when nothing newer is offered, or when installing fails.
        /// </summary>
        public bool Update(UpdateInfo versionInfo)
        {
            if (!PrepareUpdate())
            {
                return false;
            }

            if (versionInfo.Version <= CurrentVersion)
            {
                Logger.Info(Name + " is up to date: " + CurrentVersion);
                return false;
            }

            return UpdateCore(versionInfo);
        }

        protected abstract bool PrepareUpdate();

        protected abstract bool UpdateCore(UpdateInfo versionInfo);
    }
}
