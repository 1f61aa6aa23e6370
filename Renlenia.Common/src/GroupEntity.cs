/*
 * Group identity and permission level, serialized to JSON with the permission kept as its
 * underlying integer.
 */
using Newtonsoft.Json;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class GroupEntity
    {
        public GroupEntity(int id, string name, SandboxACL.SandboxPermission perm)
        {
            this.id = id;
            this.name = name;
            this.perm = (int)perm;
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The cast is unchecked, so an integer from JSON that matches no SandboxPermission member
        /// still comes back as that numeric value.
        /// </summary>
        public SandboxACL.SandboxPermission Permission
        {
            get
            {
                return (SandboxACL.SandboxPermission)perm;
            }
            set
            {
                perm = (int)value;
            }
        }

        /// <summary>
        /// Clears only the name and leaves id and permission as they are; ToString then returns an
        /// empty string.
        /// </summary>
        public void RemoveUnusedData()
        {
            name = string.Empty;
        }

        public override string ToString()
        {
            return name;
        }

        [JsonProperty]
        private int id;

        [JsonProperty]
        private string name;

        [JsonProperty]
        private int perm;
    }
}
