/*
 * Reads every registered sandbox from the database and, for each one whose configuration table
 * holds a remote wipe key, wipes it with that key and then removes its registration. If reading
 * the list fails or returns null, the run logs a warning and exits before touching anything. A
 * failure on one sandbox is logged, and the loop moves on to the next.
 */
namespace UninstallCleaner
{
    using System;
    using System.Collections.Generic;
    using Renlenia.Common;
    using Renlenia.Common.DAO;
    using Renlenia.Common.Helpers;
    using log4net;
    
    internal class Program
    {
        private static readonly ILog Log = LogManager.GetLogger("UninstallCleaner");

        private static void Main(string[] args)
        {
            List<NSSandbox> sandboxes;

            try
            {
                sandboxes = NSSandboxDAO.ReadAllSandboxes();
            }
            catch (Exception e)
            {
                Log.Warn("Can't read all sandboxes from DB, exiting...", e);
                return;
            }

            if (sandboxes == null)
            {
                Log.Warn("All sandboxes readed from DB is null, exiting...");
                return;
            }

            foreach (NSSandbox sandbox in sandboxes)
            {
                try
                {
                    string table_name = NSSandboxDAO.GetConfigTableName(sandbox);
                    // The empty default turns a missing property into an empty string, so
                    // sandboxes without a stored key are skipped and stay registered.
                    string wipe_key_b64 = PropertyDAO.GetString(RenleniaDb.Instance, table_name, Property.PROPERTY_KEY_REMOTE_WIPE_KEY, "");
                    if (String.IsNullOrEmpty(wipe_key_b64))
                    {
                        continue;
                    }

                    // The key is stored as Base64; a malformed value throws here and is caught
                    // below, so that sandbox is neither wiped nor removed.
                    byte[] wipe_key = Convert.FromBase64String(wipe_key_b64);
                    Log.Info(String.Format("Wiping Sandbox: {0}", sandbox));
                    // Encryption comes before deregistration; if encryption throws, the folder
                    // stays registered and is wiped again on the next run.
                    RemoteWipeHelper.WipeSandboxByEncryption(sandbox, wipe_key);
                    NSSandboxDAO.RemoveSandbox(sandbox);
                }
                catch (Exception e)
                {
                    Log.Fatal(String.Format("Failed to check and wipe sandbox: {0}", sandbox), e);
                }
            }

            Log.Info("Uninstall cleanup done!");
        }
    }
}
