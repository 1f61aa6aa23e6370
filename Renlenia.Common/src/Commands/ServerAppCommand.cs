/*
 * Extends a downstream object command with the editor's account and nickname, an operation time
 * and the operation type. Its only constructor reads its own record type, and ToEntityBean writes
 * that record back with the type stored as lowercase "file" or "directory".
 */
using Newtonsoft.Json;
using System;

namespace Renlenia.Common.Commands {
    public class ServerAppCommand : DownstreamObjectCommand {
        private String editorAccount;
        private String editorNickName;
        private long timestamp;
        private OperationType opType;

        /// <summary>
        /// EntityBean here means the nested record below, so base and editor fields come from one
        /// object; the operation string is converted by FileVersionObjectInfo.GetOpType.
        /// </summary>
        public ServerAppCommand(NSSandbox sandbox, EntityBean bean)
            : base(bean.id,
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
            this.editorAccount = bean.editorAccount;
            this.editorNickName = bean.editorNickName;
            this.timestamp = bean.timestamp;
            this.opType = FileVersionObjectInfo.GetOpType(bean.opType);
        }

        public String EditorAccount {
            get { return editorAccount; }
        }

        public String EditorNickName {
            get { return editorNickName; }
        }

        public long Timestamp {
            get { return timestamp; }
        }

        public OperationType OpType {
            get { return opType; }
        }

        /// <summary>
        /// Unlike the base ToBean, it writes the derived record with editor fields and converts the
        /// type by explicit comparison.
        /// </summary>
        public EntityBean ToEntityBean() {
            EntityBean ret = new EntityBean();
            ret.id = base.id;
            ret.path = RenleniaPath.ToRenleniaPathUTF8Bytes();
            // Only FILE and DIRECTORY can be stored; any other type throws.
            if (objectType == ObjectType.FILE) {
                ret.objectType = "file";
            } else if (objectType == ObjectType.DIRECTORY) {
                ret.objectType = "directory";
            } else {
                throw new ArgumentException("不支持的Type" + objectType.ToString());
            }

            ret.version = version;
            ret.size = size;
            ret.hash = hash;
            ret.deleted = deleted;
            ret.compressible = compressible;
            ret.srcMachineName = srcMachineName;
            ret.editorAccount = editorAccount;
            ret.editorNickName = editorNickName;
            ret.timestamp = timestamp;
            // Reverses the operation conversion done in the constructor.
            ret.opType = FileVersionObjectInfo.GetOpRAW(opType);
            ret.exAttr = exAttr;
            ret.auxInfo = auxInfo;
            ret.tblId = tblId;
            ret.image = image;

            return ret;
        }

        /// <summary>
        /// Diagnostic text; tblId, image and auxInfo are left out.
        /// </summary>
        public override String ToString() {
            return "事件ID: " + EventID + ", 文件路径: " + RenleniaPath
                 + ", 对象类型: " + ObjectType + ", 版本: " + Version
                 + ", 哈希: " + SHA256HashBase64 + ", 长度: " + Size
                 + ", 删除: " + Deleted + ", 可压缩: " + Compressible
                 + ", 上传者: " + SrcMachineName + ", 编辑者帐号: " + editorAccount
                 + ", 编辑者昵称: " + editorNickName + ", 操作时间: " + timestamp
                 + ", 操作类型: " + opType + ", ExAttr: " + exAttr;
        }

        /// <summary>
        /// OptOut serializes every public field, so the four editor fields need no attribute; new
        /// hides the base record type inside this class.
        /// </summary>
        [JsonObject(MemberSerialization.OptOut)]
        public new class EntityBean : DownstreamObjectCommand.EntityBean {
            public String editorAccount;

            public String editorNickName;

            public long timestamp;

            public String opType;

            /// <summary>
            /// Lists only the editor fields, not the inherited ones.
            /// </summary>
            public override String ToString() {
                return "EditorAccount: " + editorAccount + ", " +
                       "EditorNickname: " + editorNickName + ", " +
                       "Timestamp: " + timestamp + ", " +
                       "OpType: " + opType;
            }
        }
    }
}
