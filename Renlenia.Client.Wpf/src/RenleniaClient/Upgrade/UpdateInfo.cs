using System;

namespace RenleniaClient.Upgrade
{
    /// <summary>
    /// One available update: its version and where its package is downloaded from.
    /// </summary>
    public class UpdateInfo
    {
        public Version Version { get; set; }

        public string Url { get; set; }
    }
}
