/*
 * Forwards shell-extension actions from the namespace extension to the desktop client over a named
 * pipe, one request type byte per operation. Most public methods wrap their arguments in a
 * DataTransferModel, serialize it to JSON, encode it as UTF-8 and pass it to an inherited send
 * helper; some send a bare path, a decimal id or "{}" instead. The instance is built with the
 * wake-up flag set, so requests going through the overridden SendRequest first wait for the
 * desktop client process. The two stream methods use SendRequestAndGetResponseStream, which skips
 * that wait. GetSandboxList shares a short-lived sandbox cache in NsExtContext, guarded by a lock
 * and a timestamp.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LogicNP.EZNamespaceExtensions;
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using System.IO;
using Renlenia.Common;
using Renlenia.Common.Models.ShellNamespace;

namespace Renlenia.NamespaceExt.NamedPipe
{
    /// <summary>
    /// Singleton client for the namespace-extension pipe; every request first ensures the desktop
    /// client process is running, starting it if needed.
    /// </summary>
    public sealed class NsExtPipeClient : PipeClientBase
    {

        private static readonly ILog logger = LogManager.GetLogger(typeof(NsExtPipeClient));

        // The path should always start with "\\.\pipe\"
        // https://msdn.microsoft.com/en-us/library/windows/desktop/aa365783(v=vs.85).aspx
        private const string Pipe_Path = @"\\.\pipe\NamespaceExtPipe";

        /// <summary>
        /// Guards the refresh of NsExtContext.Instance.SandboxInfoSet and
        /// _cachedSandboxListObtainTime in GetSandboxList. There is only one instance, so in effect
        /// the lock is process-wide.
        /// </summary>
        private readonly object _sandboxItemsLock = new object();

        public static NsExtPipeClient Instance
        {
            get
            {
                return _theInstance;
            }
        }

        /// <summary>
        /// Each byte selects one operation on the pipe. The values are not in numeric order, so
        /// compare by value when adding one, to avoid a clash.
        /// </summary>
        private const byte TRIGGER_SHELL_EXT_OPEN = 32;
        private const byte GET_SINGLE_SANDBOX_INFO = 33;
        private const byte GET_SANDBOX_LIST = 34;
        private const byte DOWNLOAD_FILE_AND_OPEN = 35;
        private const byte DOWNLOAD_PLACEHOLDER_FOLDER = 54;
        private const byte UP_DOWN_FILE_IMMEDIATELY = 72;
        private const byte FREE_UP_FOLDER_SPACE = 56;
        private const byte VIEW_FILE_HISTORY = 37;
        private const byte DOWNLOAD_FILE_RETURN_STREAM = 36;
        private const byte GET_SHARE_LINK = 38;
        private const byte SET_PERMISSION = 39;
        private const byte OPEN_SANDBOX_ACCESS_URL = 40;
        private const byte VIEW_SANDBOX_PROPERTY = 41;
        private const byte ADD_BOOKMARK = 49;
        private const byte GET_THUMBNAIL_STREAM = 50;
        private const byte VIEW_FOLDER_RECENT_UPDATES = 53;
        private const byte COMPRESS_FILES = 71;
        private const byte GET_PATH_ACL = 48;
        private const byte SYNC_TO_LOCAL = 57;
        private const byte CANCEL_JOIN = 65;
        private const byte CANCEL_SYNC = 64;
        private const byte VIEW_SYNCFOLDER_BASIC_INFO = 68;
        private const byte SHOW_DRAG_DROP_PROMPT = 69;
        private const byte OPEN_RENLENIA_WEB_FROM_BROWSER = 70;
        private const byte NOTIFY_FILE_BEING_OPENED = 73;
        /// <summary>
        /// Starting at MinValue makes the first age check in GetSandboxList span thousands of
        /// years, far over 3 seconds. So the first call always fetches, even if SandboxInfoSet
        /// already holds entries.
        /// </summary>
        private DateTime _cachedSandboxListObtainTime = DateTime.MinValue;

        /// <summary>
        /// Static initializers run in textual order, so logger is already set when this instance is
        /// built. The instance fields, including the lock, are set up by the constructor itself.
        /// </summary>
        private static readonly NsExtPipeClient _theInstance = new NsExtPipeClient();

        /// <summary>
        /// Passing true makes every SendRequest call from this class first ensure that the desktop
        /// client process exists.
        /// </summary>
        private NsExtPipeClient() : base(Pipe_Path, true)
        {

        }

        /// <summary>
        /// Retries up to 5 times, 3 seconds apart; a response code of 225 means the user is logged
        /// in.
        /// </summary>
        public bool CheckIfUserLoggedIn()
        {
            // this.SendRequest is the override, so each attempt may itself wait for the desktop
            // client. If that wait fails with AppException, this attempt fails too.
            return RetryHelper.RetryWithDelay(() =>
            {
                var request = NamedPipeFrame.NewEmptyFrame(NamedPipeFrame.ClientMagicNumber, TRIGGER_SHELL_EXT_OPEN);
                var response = this.SendRequest(request, true);
                // A null response counts as not logged in, so the retry loop tries again rather
                // than failing at once.
                return response != null && response.Code == SuccessCode;
            }, 5, System.TimeSpan.FromSeconds(3));
        }

        public SandboxInfo GetSingleSandboxInfo(long sndId)
        {
            // The id goes out as decimal text, e.g. 42 becomes the UTF-8 bytes of "42". The JSON
            // reply is deserialized straight into a SandboxInfo.
            var respBody = this.SendRequestWithResponse(GET_SINGLE_SANDBOX_INFO, StringUtils.StringToUTF8Bytes(sndId.ToString()));
            return JsonUtils.DeserializeObject<SandboxInfo>(respBody);
        }

        /// <summary>
        /// The lock serializes cache reads and refreshes, so concurrent callers never clear and
        /// refill the shared set at once.
        /// </summary>
        public List<SandboxInfo> GetSandboxList()
        {
            lock (_sandboxItemsLock)
            {
                const int Cached_Sandbox_Info_Valid_Period_in_Sec = 3;
                // Example: a list fetched at 10:00:00 and read at 10:00:02.5 gives 2.5 seconds,
                // under 3, so the cached keys are returned. At 10:00:03 the age is 3.0, not under
                // 3, so the list is fetched again.
                TimeSpan timeSpan = DateTime.Now - _cachedSandboxListObtainTime;
                // The cache is used only when it is non-empty and under 3 seconds old; an empty
                // cached list always triggers a new request.
                if (!NsExtContext.Instance.SandboxInfoSet.IsEmpty)
                {
                    if (timeSpan.TotalSeconds < Cached_Sandbox_Info_Valid_Period_in_Sec)
                    {
                        // ToList builds a new list, so changes a caller makes do not reach the
                        // shared set.
                        return NsExtContext.Instance.SandboxInfoSet.Keys.ToList();
                    }
                }

                // An empty JSON object is sent, because this request has no parameters.
                var respBody = this.SendRequestWithResponse(GET_SANDBOX_LIST, StringUtils.StringToUTF8Bytes("{}"));
                var list = JsonUtils.DeserializeObject<List<SandboxInfo>>(respBody);
                // A null result leaves the old set untouched but still resets the timestamp, so
                // callers may receive the stale set for the next 3 seconds.
                if (list != null)
                {
                    // Clear and refill is not atomic for readers of SandboxInfoSet outside this
                    // lock.
                    NsExtContext.Instance.SandboxInfoSet.Clear();
                    // TryAdd drops entries that equal one already in the set. The returned list
                    // still contains such duplicates, while the cache does not.
                    list.ForEach(o => NsExtContext.Instance.SandboxInfoSet.TryAdd(o, null));
                }

                _cachedSandboxListObtainTime = DateTime.Now;

                // A fresh fetch returns the deserialized list itself, possibly null, while a cache
                // hit returns a copy of the set's keys.
                return list;
            }
        }

        public void OpenSandboxAccessUrl(long sndId, long sndMagic)
        {
            // The magic value travels with the id in the same JSON object.
            var data = new DataTransferModel() { SandboxId = sndId, SandboxMagic = sndMagic };
            var json = JsonUtils.SerializeObject(data);
            this.SendRequestNoResponse(OPEN_SANDBOX_ACCESS_URL, StringUtils.StringToUTF8Bytes(json));
        }

        public void DownloadFileAndOpen(string fullPath, FileOpenType openType, bool pinToDisk)
        {
            // An empty or null path is rejected here, before any pipe traffic.
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            var data = new DataTransferModel()
            {
                FullPath = fullPath,
                OpenType = openType,
                PinToDisk = pinToDisk
            };
            var json = JsonUtils.SerializeObject(data);
            var body = StringUtils.StringToUTF8Bytes(json);
            // This uses the check-response send helper, like the other operations that move or
            // change file data. The view and open actions below use SendRequestNoResponse.
            this.SendRequestCheckResponse(DOWNLOAD_FILE_AND_OPEN, body);

        }

        public void DownloadPlaceholderFolder(string folderPath, bool pinToDisk)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(folderPath));
            // OpenType is left at its default, so only the path and the pin flag carry meaning.
            var data = new DataTransferModel() { FullPath = folderPath, PinToDisk = pinToDisk };
            var json = JsonUtils.SerializeObject(data);
            var body = StringUtils.StringToUTF8Bytes(json);
            this.SendRequestCheckResponse(DOWNLOAD_PLACEHOLDER_FOLDER, body);
        }

        public void UploadFileImmediately(string filePath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(filePath));
            var data = new DataTransferModel() { FullPath = filePath };
            var json = JsonUtils.SerializeObject(data);
            var body = StringUtils.StringToUTF8Bytes(json);
            this.SendRequestCheckResponse(UP_DOWN_FILE_IMMEDIATELY, body);
        }

        public void FreeUpFolderSpace(string folderPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(folderPath));
            var data = new DataTransferModel() { FullPath = folderPath };
            var json = JsonUtils.SerializeObject(data);
            var body = StringUtils.StringToUTF8Bytes(json);
            this.SendRequestCheckResponse(FREE_UP_FOLDER_SPACE, body);
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it; it is the raw pipe connection
        /// carrying the response after the request is written.
        /// </summary>
        public FileStream DownloadFileAsStream(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            var data = new DataTransferModel() { FullPath = fullPath };
            var json = JsonUtils.SerializeObject(data);
            var body = StringUtils.StringToUTF8Bytes(json);
            // The frame is built here, because the stream helper takes a whole frame. That helper
            // bypasses the overridden SendRequest, so a stopped desktop client surfaces as an
            // IOException instead of being started.
            var request = NamedPipeFrame.NewFrameWithBody(NamedPipeFrame.ClientMagicNumber, DOWNLOAD_FILE_RETURN_STREAM, body);
            return SendRequestAndGetResponseStream(request);
        }

        public void GetShareLink(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            var data = new DataTransferModel() { FullPath = fullPath };
            var json = JsonUtils.SerializeObject(data);
            this.SendRequestNoResponse(GET_SHARE_LINK, StringUtils.StringToUTF8Bytes(json));
        }

        public void ViewFileHistory(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            var data = new DataTransferModel() { FullPath = fullPath };
            var json = JsonUtils.SerializeObject(data);
            this.SendRequestNoResponse(VIEW_FILE_HISTORY, StringUtils.StringToUTF8Bytes(json));
        }

        public void AddBookmark(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            var data = new DataTransferModel() { FullPath = fullPath };
            var json = JsonUtils.SerializeObject(data);
            this.SendRequestNoResponse(ADD_BOOKMARK, StringUtils.StringToUTF8Bytes(json));
        }

        /// <summary>
        /// Unlike most requests, this sends the bare UTF-8 path rather than a JSON model.
        /// </summary>
        public void SetPermission(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            this.SendRequestNoResponse(SET_PERMISSION, StringUtils.StringToUTF8Bytes(fullPath));
        }

        public void ViewFolderRecentUpdates(string folderPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(folderPath));
            // Like SetPermission, this sends the folder path as bare UTF-8, not as JSON.
            this.SendRequestNoResponse(VIEW_FOLDER_RECENT_UPDATES, StringUtils.StringToUTF8Bytes(folderPath));
        }

        /// <summary>
        /// parentItem is not used. Items that are neither files nor folders are dropped.
        /// </summary>
        public void CompressFiles(NSEItem[] items, NsFolderItem parentItem)
        {
            Preconditions.CheckArgument(items != null && items.Length > 0);
            // Every item may be skipped, so both path lists can be empty even though items is not.
            var data = CollectPaths(items);
            var json = JsonUtils.SerializeObject(data);
            // The file and folder lists are serialized together as one CompressDataModel object.
            this.SendRequestCheckResponse(COMPRESS_FILES, StringUtils.StringToUTF8Bytes(json));
        }

        /// <summary>
        /// Splits the selection into file paths and folder paths; other NSEItem types are skipped,
        /// so both lists can be empty.
        /// </summary>
        private static CompressDataModel CollectPaths(NSEItem[] items)
        {
            var allFilePaths = new List<string>();
            var allFolderPaths = new List<string>();
            foreach (var item in items)
            {
                var fileItem = item as NsFileItem;
                if (fileItem != null)
                {
                    allFilePaths.Add(fileItem.FullPath);
                }
                else
                {
                    var folderItem = item as NsFolderItem;
                    if (folderItem != null)
                    {
                        allFolderPaths.Add(folderItem.FullPath);
                    }
                }
            }
            // Order within each list follows the order of the selection.
            return new CompressDataModel(allFilePaths, allFolderPaths);
        }

        public void ViewSandboxProperty()
        {
            this.SendRequestNoResponse(VIEW_SANDBOX_PROPERTY, StringUtils.StringToUTF8Bytes("{}"));
        }

        public FileStream GetThumbnailStream(string fullPath, string tblId, string tblType, long size, long version)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            // Size and version are sent along with the thumbnail id and type.
            var data = new DataTransferModel() { FullPath = fullPath, ThumbnailId = tblId, ThumbnailType = tblType, Size = size, Version = version };
            var json = JsonUtils.SerializeObject(data);
            var request = NamedPipeFrame.NewFrameWithBody(NamedPipeFrame.ClientMagicNumber, GET_THUMBNAIL_STREAM, StringUtils.StringToUTF8Bytes(json));
            // The caller owns and must dispose the returned stream, as with DownloadFileAsStream.
            return this.SendRequestAndGetResponseStream(request);
        }

        // Return 7 as exception fallback
        public int GetPathAcl(string fullPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(fullPath));
            // Starting at 7 covers an exception thrown before TryParse runs, such as one from
            // serialization or the pipe call.
            int aclCode = 7;
            try
            {
                var data = new DataTransferModel() { FullPath = fullPath };
                var json = JsonUtils.SerializeObject(data);
                // A failed TryParse sets aclCode to 0, so 7 has to be restored. Example: the reply
                // "abc" or a null reply gives 0 and then 7, while the reply "3" gives 3.
                if (!int.TryParse(this.SendRequestWithResponse(GET_PATH_ACL, StringUtils.StringToUTF8Bytes(json)), out aclCode))
                {
                    aclCode = 7;
                }
            }
            catch (Exception e)
            {
                // Logged at Info level, since callers get the fallback code instead of an
                // exception.
                logger.Info("Error when calling GET_PATH_ACL, fullPath: " + fullPath, e);
            }

            return aclCode;
        }

        public void SyncToLocal(long sndId)
        {
            // The id is sent as decimal text, the same way as in GetSingleSandboxInfo and the two
            // cancel requests below.
            this.SendRequestNoResponse(SYNC_TO_LOCAL, StringUtils.StringToUTF8Bytes(sndId.ToString()));
        }

        public void CancelJoin(long sndId)
        {
            this.SendRequestNoResponse(CANCEL_JOIN, StringUtils.StringToUTF8Bytes(sndId.ToString()));
        }

        public void CancelSync(long sndId)
        {
            this.SendRequestNoResponse(CANCEL_SYNC, StringUtils.StringToUTF8Bytes(sndId.ToString()));
        }

        /// <summary>
        /// absPath is not checked and goes out as the raw path, not JSON.
        /// </summary>
        public void ViewSyncFolderBasicInfo(string absPath)
        {
            this.SendRequestNoResponse(VIEW_SYNCFOLDER_BASIC_INFO, StringUtils.StringToUTF8Bytes(absPath));
        }

        public void ShowDragDropPrompt()
        {
            // "{}" is sent so the frame always has a body, even though there are no parameters.
            this.SendRequestNoResponse(SHOW_DRAG_DROP_PROMPT, StringUtils.StringToUTF8Bytes("{}"));
        }

        public void OpenRenleniaWebFromBrowser()
        {
            this.SendRequestNoResponse(OPEN_RENLENIA_WEB_FROM_BROWSER, StringUtils.StringToUTF8Bytes("{}"));
        }

        /// <summary>
        /// A null item is a silent no-op, but an item with an empty path throws.
        /// </summary>
        public void NotifyFileBeingOpened(NsFileItem fileItem)
        {
            if (fileItem == null)
            {
                return;
            }
            // The path is checked only after the null item is filtered out, so only a real item
            // with an empty path reaches CheckArgument.
            var path = fileItem.FullPath;
            Preconditions.CheckArgument(!string.IsNullOrEmpty(path));
            var model = new DataTransferModel() { FullPath = path };
            var json = JsonUtils.SerializeObject(model);
            this.SendRequestNoResponse(NOTIFY_FILE_BEING_OPENED, StringUtils.StringToUTF8Bytes(json));
        }
    }
}
