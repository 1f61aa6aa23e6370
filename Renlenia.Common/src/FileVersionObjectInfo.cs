/*
 * Represents one entry in a file's version history as received in JSON: version number, operation,
 * editor, time, size and an alternate path. The operation arrives as a raw uppercase string, and
 * the constructor turns it into an OperationType. The static helpers map between that enum, the
 * raw strings and display text. GetOpType and GetOpRAW are inverses over the ten operations, while
 * GetOperationText yields wording from Penetrator.
 */
using System;
using Newtonsoft.Json;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileVersionObjectInfo
    {
        /// <summary>
        /// Raw operation names as they appear in the JSON "op" field; GetOpType matches them
        /// case-sensitively, so "add" is rejected.
        /// </summary>
        const string OP_ADD = "ADD";

        const string OP_EDIT = "EDIT";

        const string OP_RENAME = "RENAME";

        const string OP_MOVE = "MOVE";

        const string OP_COPY = "COPY";

        const string OP_DELETE = "DELETE";

        const string OP_RESTORE = "RESTORE";

        const string OP_PURGE = "PURGE";

        const string OP_LOCK = "LOCK";

        const string OP_UNLOCK = "UNLOCK";

        [JsonProperty]
        private long version;

        [JsonProperty]
        private string op;

        /// <summary>
        /// Not serialized; derived from op in the constructor, so it always agrees with the raw
        /// string.
        /// </summary>
        private OperationType opType;

        [JsonProperty]
        private string editorNick;

        [JsonProperty]
        private string editorAccount;

        [JsonProperty]
        private long mtime;

        [JsonProperty]
        private long size;

        [JsonProperty]
        private string altPath;

        /// <summary>
        /// With no parameterless constructor, Json.NET uses this one and matches parameters to
        /// property names, so opType is derived during deserialization too and an unknown op makes
        /// deserialization throw.
        /// </summary>
        public FileVersionObjectInfo(long version, string op, string editorNick, string editorAccount, long mtime,
            long size, string altPath)
        {
            this.version       = version;
            this.op            = op;
            this.opType        = GetOpType(op);
            this.editorNick    = editorNick;
            this.editorAccount = editorAccount;
            this.mtime         = mtime;
            this.size          = size;
            this.altPath       = altPath;
        }

        public long Version
        {
            get
            {
                return this.version;
            }
        }

        public OperationType OpType
        {
            get
            {
                return this.opType;
            }
        }

        /// <summary>
        /// Built from opType rather than op, so the text follows the enum mapping.
        /// </summary>
        public string Operation
        {
            get
            {
                return GetOperationText(this.opType);
            }
        }

        /// <summary>
        /// Maps each of the ten operations to its display string; any other enum value, such as one
        /// produced by casting an unmapped integer, throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetOperationText(OperationType type)
        {
            switch (type)
            {
            case OperationType.Add:
                return Penetrator.CREATE;

            case OperationType.Edit:
                return Penetrator.EDIT;

            case OperationType.Rename:
                return Penetrator.RENAME;

            case OperationType.Move:
                return Penetrator.MOVE;

            case OperationType.Copy:
                return Penetrator.COPY;

            case OperationType.Delete:
                return Penetrator.DELETE;

            case OperationType.Restore:
                return Penetrator.RESTORE;

            case OperationType.Purge:
                return Penetrator.PURGE;

            case OperationType.Lock:
                return Penetrator.LOCK;

            case OperationType.Unlock:
                return Penetrator.UNLOCK;
            }
            throw new ArgumentOutOfRangeException("Unrecognized OperationType! " + type.ToString());
        }

        /// <summary>
        /// True only for Lock and Unlock.
        /// </summary>
        public static bool IsLockOp(OperationType opType)
        {
            return opType == OperationType.Unlock || opType == OperationType.Lock;
        }

        /// <summary>
        /// Inverse of GetOpType: OperationType.Move gives "MOVE", and GetOpType("MOVE") gives Move
        /// back; unmapped values throw.
        /// </summary>
        public static string GetOpRAW(OperationType type)
        {
            switch (type)
            {
            case OperationType.Add:
                return OP_ADD;

            case OperationType.Edit:
                return OP_EDIT;

            case OperationType.Rename:
                return OP_RENAME;

            case OperationType.Move:
                return OP_MOVE;

            case OperationType.Copy:
                return OP_COPY;

            case OperationType.Delete:
                return OP_DELETE;

            case OperationType.Restore:
                return OP_RESTORE;

            case OperationType.Purge:
                return OP_PURGE;

            case OperationType.Lock:
                return OP_LOCK;

            case OperationType.Unlock:
                return OP_UNLOCK;
            }
            throw new ArgumentOutOfRangeException("Unrecognized OperationType! " + type.ToString());
        }

        /// <summary>
        /// Parses a raw operation name by exact match; null, lowercase or unknown strings fall
        /// through every case and throw ArgumentOutOfRangeException.
        /// </summary>
        public static OperationType GetOpType(string opStr)
        {
            switch (opStr)
            {
            case OP_ADD:
                return OperationType.Add;

            case OP_EDIT:
                return OperationType.Edit;

            case OP_RENAME:
                return OperationType.Rename;

            case OP_MOVE:
                return OperationType.Move;

            case OP_COPY:
                return OperationType.Copy;

            case OP_DELETE:
                return OperationType.Delete;

            case OP_RESTORE:
                return OperationType.Restore;

            case OP_PURGE:
                return OperationType.Purge;

            case OP_LOCK:
                return OperationType.Lock;

            case OP_UNLOCK:
                return OperationType.Unlock;
            }
            throw new ArgumentOutOfRangeException("Unrecognized operation type " + opStr);
        }

        public string EditorNickname
        {
            get
            {
                return this.editorNick;
            }
        }

        /// <summary>
        /// False when the nickname is null or empty, so callers can fall back to EditorAccount.
        /// </summary>
        public bool HasNickname
        {
            get
            {
                return !string.IsNullOrEmpty(this.editorNick); }
        }

        public string EditorAccount
        {
            get
            {
                return this.editorAccount;
            }
        }

        /// <summary>
        /// Returns mtime unchanged; no unit conversion happens here.
        /// </summary>
        public long Time
        {
            get
            {
                return this.mtime;
            }
        }

        public long FileSize
        {
            get
            {
                return this.size;
            }
        }

        public string AltPath
        {
            get
            {
                return this.altPath;
            }
        }
    }
}
