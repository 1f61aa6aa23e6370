/*
 * Holds a sandbox's access-control list: a default permission for signed-in users, per-account
 * permissions, nicknames and groups. With opt-in JSON serialization, only the four [JsonProperty]
 * fields are written or read, not the Signed or Users properties. The static helpers turn a
 * permission level into Caps bit flags and test single bits.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renlenia.Common
{
    [JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class SandboxACL
    {
        /// <summary>
        /// NdSandbox服务器支持的权限级别列表。
        /// 对于sandbox而言，默认权限即 UNDEFINED，是无法再设置的。
        /// 文件夹对子文件夹及文件的权限，默认权限为 UNDEFINED，可通过设置成具体的权限级别来改变。
        /// </summary>
        public enum SandboxPermission
        {
            UNDEFINED = -1,
            NO_RIGHT = 0,
            READ_ONLY = 1,
            WRITE_ONLY = 2,
            READ_WRITE = 3,
            MANAGE = 4,
            PREVIEW_ONLY = 5,
        }

        [Flags]
        public enum Caps
        {
            NoRight = 0,
            Preview = 1 << 0,
            Read = 1 << 1,
            Write = 1 << 2,
            Manage = 1 << 3,
        }

        [JsonProperty]
        public SandboxPermission signed;

        [JsonProperty]
        public Dictionary<string, SandboxPermission> users;

        [JsonProperty]
        public Dictionary<string, string> userNicks;

        [JsonProperty]
        public List<GroupEntity> groups;

        public SandboxACL(SandboxPermission signed)
        {
            this.signed = signed;
            this.users = new Dictionary<string, SandboxPermission>();
            userNicks = new Dictionary<string, string>();
            this.groups = new List<GroupEntity>();
        }

        /// <summary>
        /// Indexed by the SandboxPermission numeric value, 0 to 5. For example, READ_WRITE (3) maps
        /// to Preview|Read|Write = 7, MANAGE (4) maps to 15, and PREVIEW_ONLY (5) maps to Preview
        /// alone.
        /// </summary>
        static readonly Caps[] PERM_TO_CAPS = new Caps[] {
            Caps.NoRight,
            Caps.Preview | Caps.Read,
            Caps.Write,
            Caps.Preview | Caps.Read | Caps.Write,
            Caps.Preview | Caps.Read | Caps.Write | Caps.Manage,
            Caps.Preview,
        };

        [Obsolete]
        public static Caps ConvertPermToCaps(int perm)
        {
            // UNDEFINED (-1) is rejected here. A value above 5 indexes past the array and throws
            // IndexOutOfRangeException.
            if (perm < 0)
                throw new System.NotSupportedException("Unknown permission level: " + perm.ToString());

            return PERM_TO_CAPS[perm];
        }

        public static SandboxACL GetDefaultPerm()
        {
            return new SandboxACL(SandboxPermission.NO_RIGHT);
        }

        public static bool HasReadWriteCap(Caps caps)
        {
            return HasReadCap(caps) && HasWriteCap(caps);
        }

        public static bool IsReadOnlyCap(Caps caps)
        {
            // True for READ_ONLY caps (3). False for PREVIEW_ONLY, which lacks Read, and for
            // READ_WRITE.
            return HasReadCap(caps) && !HasWriteCap(caps);
        }

        public static bool HasReadCap(Caps caps)
        {
            return (caps & Caps.Read) > 0;
        }

        public static bool HasWriteCap(Caps caps)
        {
            return (caps & Caps.Write) > 0;
        }

        public static bool HasPreviewCap(Caps caps)
        {
            return (caps & Caps.Preview) > 0;
        }

        public static bool HasManageCap(Caps caps)
        {
            return (caps & Caps.Manage) > 0;
        }

        /// <summary>
        /// Ignores userNicks, so an ACL that only has nicknames still counts as private.
        /// </summary>
        public bool IsPrivate => signed == SandboxPermission.NO_RIGHT && users.Count == 0 && groups.Count == 0;

        public SandboxPermission Signed
        {
            get
            {
                return signed;
            }

            set
            {
                this.signed = value;
            }
        }

        public Dictionary<string, SandboxPermission> Users => users;

        public void AddUser(string account, SandboxPermission permission)
        {
            // Inserts a new account or overwrites an existing one.
            users[account] = permission;
        }

        public void SetACLOrThrow(string account, SandboxPermission permission)
        {
            // The indexer read throws KeyNotFoundException for an unknown account, so only
            // existing entries get changed.
            var perm = users[account];
            users[account] = permission;
        }

        public void RemoveUser(string account)
        {
            users.Remove(account);
        }

        public void RemoveUnusedData()
        {
            // Assigns a new empty dictionary rather than clearing the old one, so any other holder
            // of the old one keeps its entries. Each group then trims its own data.
            userNicks = new Dictionary<string, string>();
            foreach (var group in this.groups)
            {
                group.RemoveUnusedData();
            }
        }

        public override string ToString()
        {
            return String.Format("Perm(signedPerm: {0}, users:{1})", signed, users);
        }
    }
}
