/*
 * JSON-mapped records for entry metadata and path permissions. AuxInfoBean holds lock details plus
 * an operation order stamp in read-only fields. CapsOnPathBean is the serialized form of a
 * permission grant and stores the path as a string. CapsOnPath is the resolved form: it is built
 * from a bean plus the sandbox the path belongs to, and turns back into a bean through the bean's
 * constructor. Data read under the older integer Permission field must be moved into Caps with
 * ConvertPermToCaps before use.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SyvoNor.Utils;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AuxInfoBean
    {
        /// <summary>
        /// Builds an unlocked record with no machine, user or nick names, keeping only the order
        /// stamp.
        /// </summary>
        public AuxInfoBean(long opOrderStamp)
            : this(false, 0, null, null, null, opOrderStamp)
        {
        }

        /// <summary>
        /// Json.NET calls this private constructor and matches each parameter to the JSON property
        /// of the same name, which is how the readonly fields get filled on deserialization.
        /// </summary>
        [JsonConstructor]
        AuxInfoBean(bool isLocked, long lockedTime, string machineName,
                    string userName, string nickName, long opOrderStamp)
        {
            this.isLocked      = isLocked;
            this.lockedTime    = lockedTime;
            this.machineName   = machineName;
            this.userName      = userName;
            this.nickName      = nickName;
            this.opOrderStamp  = opOrderStamp;
        }

        public override string ToString()
        {
            return string.Format("isLocked: {0}, lockedTime: {1}, machineName: {2}",
                                 isLocked,
                                 lockedTime,
                                 machineName) +
                   string.Format(", userName: {0}, nickname: {1}, orderStamp {2}",
                                 userName,
                                 nickName,
                                 opOrderStamp);
        }

        [JsonProperty("isLocked")]
        public readonly bool isLocked;

        [JsonProperty("lockedTime")]
        public readonly long lockedTime;

        [JsonProperty("machineName")]
        public readonly string machineName;

        [JsonProperty("userName")]
        public readonly string userName;

        [JsonProperty("nickName")]
        public readonly string nickName;

        [JsonProperty("opOrderStamp")]
        public readonly long opOrderStamp;
    }

    public class CapsOnPath
    {
        readonly RenleniaPath _path;

        readonly SandboxACL.Caps _caps;

        CapsOnPath(RenleniaPath path, SandboxACL.Caps caps)
        {
            var p = Preconditions.CheckNotNull(path);
            var c = Preconditions.CheckNotNull(caps);
            _path = path;
            _caps = caps;
        }

        /// <summary>
        /// Turns the bean's string path into a RenleniaPath using the given sandbox, and takes the
        /// caps unchanged.
        /// </summary>
        public CapsOnPath(NSSandbox sandbox, CapsOnPathBean bean)
            : this(RenleniaPath.FromRenleniaPath(sandbox, bean.Path), bean.Caps)
        {
        }

        public RenleniaPath Path
        {
            get { return _path; }
        }

        public SandboxACL.Caps Caps
        {
            get { return _caps; }
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Path, Caps);
        }

        /// <summary>
        /// Order-sensitive comparison: lists match only when they have equal length and pairwise
        /// Equals at each index, so [a, b] against [b, a] is false even though the same grants
        /// appear.
        /// </summary>
        public static bool AreEqual(System.Collections.Generic.IList<CapsOnPath> o1,
                                    System.Collections.Generic.IList<CapsOnPath> o2)
        {
            if (o1.Count != o2.Count)
            {
                return false;
            }

            for (var i = 0; i < o1.Count; i++)
            {
                if (!o1[i].Equals(o2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance; paths compare with the same true flag that GetHashCode passes, which keeps
        /// equal objects' hashes equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (CapsOnPath)obj;

            if (!Path.Equals(other.Path, true))
            {
                return false;
            }

            if (other.Caps != Caps)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Starts at 31 * 23 = 713, then folds in the path hash and then the caps hash, each
            // after multiplying by 23; overflow wraps in the default unchecked context.
            var prime  = 23;
            var result = 31 * prime;

            result = result * prime + Path.GetHashCode(true);
            result = result * prime + Caps.GetHashCode();

            return result;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CapsOnPathBean
    {
        /// <summary>
        /// Parameterless constructor for Json.NET, which then fills Path, Caps and Permission
        /// through their setters.
        /// </summary>
        [JsonConstructor]
        CapsOnPathBean()
        {
        }

        public CapsOnPathBean(CapsOnPath perm)
            : this(perm.Path, perm.Caps)
        {
        }

        public CapsOnPathBean(RenleniaPath path, SandboxACL.Caps caps)
        {
            this.Path = path.ToRenleniaPath();
            this.Caps = caps;
        }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("caps")]
        public SandboxACL.Caps Caps { get; set; }

        /// <summary>
        /// Legacy integer form of the grant, still read from JSON under "permission"; Caps is not
        /// derived from it until ConvertPermToCaps runs.
        /// </summary>
        [JsonProperty("permission")]
        [System.Obsolete]
        public int Permission { get; set; }

        [System.Obsolete]
        public void ConvertPermToCaps()
        {
            Caps = SandboxACL.ConvertPermToCaps(Permission);
        }

        public bool ShouldSerializepermission()
        {
            return false;
        }
    }
}
