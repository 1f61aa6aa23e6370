/*
 * Adds, removes and looks up Windows Firewall rules through the firewall COM objects. Every call
 * makes a fresh policy object from its ProgID, so nothing is cached between calls.
 */
using System;
using NetFwTypeLib;

namespace SyvoNor.Utils {
    public class WinFirewallUtils {
        #region constants

        private const string NetFwPolicy2ProgID = "HNetCfg.FwPolicy2";
        private const string NetFwRuleProgID = "HNetCfg.FwRule";

        #endregion

        /// <summary>
        /// Only the name, program path and enabled flag are set; direction, action, profiles and
        /// protocol keep the new COM rule's defaults. Neither argument is checked here.
        /// </summary>
        public static void AddFirewallExceptionRule(string ruleName, string appPath) {
            INetFwPolicy2 firewallPolicy = GetNetFwPolicy2Object();
            INetFwRule2 firewallRule = GetNetFwRuleObject();
            firewallRule.Name = ruleName;
            firewallRule.ApplicationName = appPath;
            firewallRule.Enabled = true;

            firewallPolicy.Rules.Add(firewallRule);
        }

        /// <summary>
        /// Removes a rule by name only; the program path is not compared.
        /// </summary>
        public static void RemoveFirewallExceptionRule(string ruleName) {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(ruleName), @"null or empty ruleName.");
            GetNetFwPolicy2Object().Rules.Remove(ruleName);
        }

        public static bool IsFirewallExceptionRuleExists(string ruleName, string appPath) {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(ruleName), @"null or empty ruleName.");
            Preconditions.CheckArgument(!string.IsNullOrEmpty(appPath), "null or empty appPath.");
            // Both name and program path must match, using case-sensitive ordinal Equals, so
            // "C:\App.exe" and "c:\app.exe" do not match.
            foreach (INetFwRule rule in GetNetFwPolicy2Object().Rules) {
                if ((rule != null) && rule.Name.Equals(ruleName)) {
                    if (rule.ApplicationName.Equals(appPath)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Throws when the ProgID is not registered on the machine, rather than returning null.
        /// </summary>
        private static INetFwPolicy2 GetNetFwPolicy2Object() {
            Type type = Type.GetTypeFromProgID(NetFwPolicy2ProgID);
            if (type == null) {
                throw new Exception("Can't get netFwPolicy2 ProgID: " + NetFwPolicy2ProgID);
            }
            return (INetFwPolicy2)Activator.CreateInstance(type);
        }

        private static INetFwRule2 GetNetFwRuleObject() {
            Type type = Type.GetTypeFromProgID(NetFwRuleProgID);
            if (type == null) {
                throw new Exception("Can't get netFwRule ProgID: " + NetFwRuleProgID);
            }
            return (INetFwRule2)Activator.CreateInstance(type);
        }
    }
}
