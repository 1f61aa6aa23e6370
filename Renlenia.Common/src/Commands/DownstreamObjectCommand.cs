/*
 * Immutable record of a file or directory change from the server, carrying event id, path,
 * version, content hash and size, deletion flag and extra attributes. Commands are built either
 * from a stored EntityBean, whose UTF-8 path bytes and type string are converted back, or through
 * the Builder, and ToBean turns them back into a record. The comparison methods decide whether a
 * local RenleniaObject already holds the content a command describes. They match hash and size
 * against the command itself, against the original object recorded in its attributes, or against
 * the placeholder attributes kept locally.
 */
using Newtonsoft.Json;
using SyvoNor.Utils;
using System;

namespace Renlenia.Common.Commands {
    public class DownstreamObjectCommand : DownstreamCommand {
        /// <summary>
        /// Event id; commands made through Builder always carry 0.
        /// </summary>
        protected readonly long id;
        protected readonly ObjectType objectType;
        protected readonly long version;
        protected readonly long size;
        /// <summary>
        /// Content hash string; IsIdenticalFile and IsSameFileAsPlaceholder call Equals on it, so
        /// those checks need it set.
        /// </summary>
        protected readonly String hash;
        protected readonly bool deleted;
        protected readonly bool compressible;
        protected readonly String srcMachineName;
        /// <summary>
        /// Optional; when it has an original object set, IsSameFileAsExAttr also accepts that
        /// original's hash and size as a match.
        /// </summary>
        protected readonly ExAttribute exAttr;
        protected readonly AuxInfoBean auxInfo;
        protected readonly String tblId;
        protected readonly bool image;

        /// <summary>
        /// Takes every field directly; used by the bean constructor, by Builder.Build and by
        /// subclasses that read their own record type.
        /// </summary>
        protected DownstreamObjectCommand(long id, RenleniaPath nsPath, ObjectType objectType, long version, long size, String sha256HashBase64, bool deleted, bool compressible, String srcMachineName, ExAttribute exAttr, AuxInfoBean auxInfo, String tblId, bool image)
            : base(nsPath) {
            this.id = id;
            this.objectType = objectType;
            this.version = version;
            this.size = size;
            this.hash = sha256HashBase64;
            this.deleted = deleted;
            this.compressible = compressible;
            this.srcMachineName = srcMachineName;
            this.exAttr = exAttr;
            this.auxInfo = auxInfo;
            this.tblId = tblId;
            this.image = image;
        }

        /// <summary>
        /// Rebuilds a command from a stored record: the path bytes are decoded as UTF-8 and
        /// resolved against the sandbox, and the type string is parsed case-insensitively, so an
        /// unknown type throws ArgumentException here.
        /// </summary>
        public DownstreamObjectCommand(NSSandbox sandbox, EntityBean bean)
            : this(bean.id,
                   EntityBean.GetRenleniaPathFromBytes(sandbox, bean.path),
                   EntityBean.GetObjectTypeFromStr(bean.objectType),
                   bean.version,
                   bean.size,
                   bean.hash,
                   bean.deleted,
                   bean.compressible,
                   bean.srcMachineName,
                   bean.exAttr,
                   bean.auxInfo,
                   bean.tblId,
                   bean.image) {
        }

        public long EventID {
            get { return id; }
        }

        public ObjectType ObjectType {
            get { return objectType; }
        }

        public long Version {
            get { return version; }
        }

        public long Size {
            get { return size; }
        }

        public bool Deleted {
            get { return deleted; }
        }

        public bool Compressible {
            get { return compressible; }
        }

        public String SHA256HashBase64 {
            get { return hash; }
        }

        public String SrcMachineName {
            get { return srcMachineName; }
        }

        public ExAttribute ExAttr {
            get { return exAttr; }
        }

        public AuxInfoBean AuxInfo {
            get { return auxInfo; }
        }

        public string TblId {
            get { return tblId; }
        }

        public bool IsImage {
            get { return image; }
        }

        /// <summary>
        /// Both sides must be files and the local hash must be present, otherwise
        /// ArgumentException; a delete command never matches. The three checks run in order and
        /// stop at the first success: exact hash and size, then the original object in exAttr, then
        /// the server hash and size stored in the local attributes.
        /// </summary>
        public bool IsSameFile(RenleniaObject renleniaObject) {
            if (ObjectType != ObjectType.FILE) {
                throw new ArgumentException("指定要检查相同性的目标不是文件");
            }

            if (renleniaObject.Dir) {
                throw new ArgumentException("指定要检查相同性的目标不是文件");
            }

            if (renleniaObject.SHA256HashBase64 == null) {
                throw new ArgumentException("renleniaObject不是文件");
            }

            if (Deleted) {
                return false;
            }

            // Example: a local file with hash H and size 100 matches a command with H and 100
            // directly; if the command has hash K but exAttr records original H and 100, the
            // second check matches instead.
            return IsIdenticalFile(renleniaObject)
                || IsSameFileAsExAttr(renleniaObject)
                || IsSameFileAsPlaceholder(renleniaObject);
        }

        /// <summary>
        /// Checks only the local side; the command's own type and deleted flag are not looked at
        /// here.
        /// </summary>
        public bool IsIdenticalFile(RenleniaObject renleniaObject) {
            if (renleniaObject.Dir) {
                throw new ArgumentException("指定要检查相同性的目标不是文件");
            }
            if (renleniaObject.SHA256HashBase64 == null) {
                throw new ArgumentException("renleniaObject不是文件");
            }

            return IsIdenticalFile(renleniaObject.SHA256HashBase64, renleniaObject.Size);
        }

        /// <summary>
        /// Both values must agree: same hash with sizes 100 and 99 gives false, and a different
        /// hash gives false without comparing sizes.
        /// </summary>
        public bool IsIdenticalFile(String sha256hashBase64, long size) {
            if (SHA256HashBase64.Equals(sha256hashBase64)) {
                return Size == size;
            }
            return false;
        }

        public bool IsSameFileAsExAttr(RenleniaObject renleniaObject) {
            if (renleniaObject.Dir) {
                throw new ArgumentException("指定要检查相同性的目标不是文件");
            }
            if (renleniaObject.SHA256HashBase64 == null) {
                throw new ArgumentException("renleniaObject不是文件");
            }

            return IsSameFileAsExAttr(renleniaObject.SHA256HashBase64, renleniaObject.Size);
        }

        /// <summary>
        /// Compares with the original object recorded in exAttr, not the command's own hash; false
        /// when exAttr is null or has no original set.
        /// </summary>
        public bool IsSameFileAsExAttr(String sha256hashBase64, long size) {
            if ((exAttr != null) && exAttr.IsOrigObjectSet) {
                if (exAttr.OrigSHA256HashBase64.Equals(sha256hashBase64)) {
                    return exAttr.OrigSize == size;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the other way round: the command's hash and size against the server hash and size
        /// remembered in the local attributes. It does not reject directories or a missing local
        /// hash, and gives false when there are no local attributes.
        /// </summary>
        public bool IsSameFileAsPlaceholder(RenleniaObject renleniaObject) {
            if (renleniaObject.LocalExAttr != null) {
                if (SHA256HashBase64.Equals(renleniaObject.LocalExAttr.ServerSHA256HashBase64)) {
                    return Size.Equals(renleniaObject.LocalExAttr.ServerSize);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Diagnostic text; auxInfo is left out.
        /// </summary>
        public override String ToString() {
            return "事件ID: " + EventID
                + ", 文件路径: " + RenleniaPath
                + ", 对象类型: " + ObjectType
                + ", 版本: " + Version
                + ", 哈希: " + SHA256HashBase64
                + ", 长度: " + Size
                + ", 删除: " + Deleted
                + ", 可压缩: " + Compressible
                + ", 上传者: " + SrcMachineName
                + ", ExAttr: " + exAttr
                + ", TblId: " + tblId
                + ", Image: " + image;
        }

        /// <summary>
        /// Inverse of the bean constructor: the path goes back to UTF-8 bytes and the type to its
        /// ToString text, which GetObjectTypeFromStr reads case-insensitively.
        /// </summary>
        public EntityBean ToBean() {
            return new EntityBean {
                id = id,
                path = RenleniaPath.ToRenleniaPathUTF8Bytes(),
                objectType = objectType.ToString(),
                version = version,
                size = size,
                hash = hash,
                deleted = deleted,
                compressible = compressible,
                srcMachineName = srcMachineName,
                exAttr = exAttr,
                auxInfo = auxInfo,
                tblId = tblId,
                image = image
            };
        }

        /// <summary>
        /// 用来帮助构建DownstreamObjectCommand对象
        /// </summary>
        public class Builder {
            /// <summary>
            /// Fixed by the Builder constructor; the fields below are optional and keep their
            /// defaults (0, null, false) unless a setter is called.
            /// </summary>
            private readonly RenleniaPath path;
            private readonly ObjectType objectType;
            private readonly long version;
            private readonly bool deleted;
            private readonly String srcMachineName;
            private readonly AuxInfoBean auxInfo;
            private long size;
            private String sha256HashBase64;
            private bool compressible;
            private ExAttribute exAttr;
            private String tblId;
            private bool image;

            public Builder(RenleniaPath path, ObjectType objectType, long version, bool deleted, String srcMachineName, AuxInfoBean auxInfo) {
                this.path = path;
                this.objectType = objectType;
                this.version = version;
                this.deleted = deleted;
                this.srcMachineName = srcMachineName;
                this.auxInfo = auxInfo;
            }

            /// <summary>
            /// Each setter returns the same builder so calls can be chained before Build.
            /// </summary>
            public Builder Size(long var) {
                this.size = var;
                return this;
            }

            public Builder SHA256HashBase64(String var) {
                this.sha256HashBase64 = var;
                return this;
            }

            public Builder Compressible(bool var) {
                this.compressible = var;
                return this;
            }

            public Builder ExAttribute(ExAttribute var) {
                this.exAttr = var;
                return this;
            }

            public Builder TblId(String var) {
                this.tblId = var;
                return this;
            }

            public Builder Image(bool var) {
                this.image = var;
                return this;
            }

            /// <summary>
            /// No setter exists for the id, so it is always 0 here.
            /// </summary>
            public DownstreamObjectCommand Build() {
                return new DownstreamObjectCommand(0, path, objectType, version, size, sha256HashBase64, deleted, compressible, srcMachineName, exAttr, auxInfo, tblId, image);
            }
        }

        /// <summary>
        /// DownstreamObjectCommand数据库记录对象
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public class EntityBean {
            /// <summary>
            /// With OptIn serialization only fields marked JsonProperty go into JSON.
            /// </summary>
            [JsonProperty]
            public long id;

            public static RenleniaPath GetRenleniaPathFromBytes(NSSandbox sandbox, byte[] pathBytes) {
                return RenleniaPath.FromRenleniaPath(sandbox, StringUtils.UTF8BytesToString(pathBytes));
            }

            /// <summary>
            /// Accepts "file" or "directory" in any letter case, e.g. "FILE" gives ObjectType.FILE;
            /// anything else, such as "folder", throws ArgumentException.
            /// </summary>
            public static ObjectType GetObjectTypeFromStr(String type) {
                if (type.ToLowerInvariant() == "file") {
                    return ObjectType.FILE;
                } else if (type.ToLowerInvariant() == "directory") {
                    return ObjectType.DIRECTORY;
                } else {
                    throw new ArgumentException("不支持的Type" + type);
                }
            }

            [JsonProperty]
            public byte[] path;

            [JsonProperty]
            public String objectType;

            [JsonProperty]
            public long version;

            [JsonProperty]
            public long size;

            [JsonProperty]
            public String hash;

            [JsonProperty]
            public bool deleted;

            [JsonProperty]
            public bool compressible;

            [JsonProperty]
            public String srcMachineName;

            [JsonProperty]
            public ExAttribute exAttr;

            [JsonProperty]
            public AuxInfoBean auxInfo;

            [JsonProperty]
            public String tblId;

            [JsonProperty]
            public bool image;
        }
    }
}
