/*
 * Asks a local named-pipe server for the sync state of a path and turns the returned state code
 * into an overlay icon file path. The single instance runs PrepareOverlayIconCache when it is
 * built, passing each overlay icon through SHGetFileInfo once and recording each successful load
 * in a lock-guarded cache. GetItemStateInfo sends the path as UTF-16 through
 * SendRequestNoException and PipeClientBase.SendRequest, then maps the reply code with a switch.
 * The base is built with the desktop-client wake-up turned off, so requests go straight to the
 * pipe.
 */
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Pri.LongPath;
using System;
using System.Collections.Generic;
using System.Text;

namespace Renlenia.NamespaceExt.NamedPipe
{
    public sealed class IconOverlayPipeClient : PipeClientBase
    {
        // The path should always start with "\\.\pipe\"
        // https://msdn.microsoft.com/en-us/library/windows/desktop/aa365783(v=vs.85).aspx
        private const string Pipe_Path = @"\\.\pipe\ShellExtIconOverlayPipe";

        /// <summary>
        /// Declared above _theInstance, so static initialization in textual order sets it before
        /// the single instance's constructor runs.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(IconOverlayPipeClient));
        private readonly object _cacheLock = new object();
        /// <summary>
        /// Used as a set of loaded icon paths: every value is null and only the keys are checked.
        /// </summary>
        private readonly Dictionary<string, object> _overlayIconCache = new Dictionary<string, object>();
        /// <summary>
        /// The constructor preloads the icons; the cache and its lock, being instance field
        /// initializers, exist by then.
        /// </summary>
        private static readonly IconOverlayPipeClient _theInstance = new IconOverlayPipeClient();


        public static IconOverlayPipeClient Instance
        {
            get
            {
                return _theInstance;
            }
        }

        /// <summary>
        /// Request type sent with each path; the constants below are reply codes compared against
        /// the response Code.
        /// </summary>
        private const byte RENLENIA_STATE_REQUEST = 3;
        public const byte RENLENIA_STATE_WRONG_PATH = 16;
        public const byte RENLENIA_STATE_SYNCING = 17;
        public const byte RENLENIA_STATE_UPTODATE = 18;
        public const byte RENLENIA_STATE_PENDING = 19;
        public const byte RENLENIA_STATE_IGNORED = 20;
        public const byte RENLENIA_STATE_LOCKED = 21;
        public const byte RENLENIA_STATE_READONLY = 22;
        public const byte RENLENIA_STATE_PLACEHOLDER = 23;

        // Overlay icon files, in DirectoryUtils.OVERLAY_ICON_FODLER.
        private const string OVERLAY_SYNCING = OverlayIconNameConstants.IconSyncing;
        private const string OVERLAY_UPTODATE = OverlayIconNameConstants.IconUpToDate;
        private const string OVERLAY_PENDING = OverlayIconNameConstants.IconLock;
        private const string OVERLAY_READONLY = OverlayIconNameConstants.IconReadOnly;
        private const string OVERLAY_PLACEHOLDER = OverlayIconNameConstants.IconOnline;

        /// <summary>
        /// False turns off the check in PipeClientBase.SendRequest that starts the desktop client
        /// before each request.
        /// </summary>
        private IconOverlayPipeClient() : base(Pipe_Path, false)
        {
            PrepareOverlayIconCache();
        }

        /// <summary>
        /// Builds a client frame of the given type, with no body when body is null, and asks for
        /// the response to be read; exceptions are left for GetItemStateInfo to catch.
        /// </summary>
        private NamedPipeFrame SendRequestNoException(byte type, byte[] body)
        {
            NamedPipeFrame request;

            if (body == null)
            {
                request = NamedPipeFrame.NewEmptyFrame(NamedPipeFrame.ClientMagicNumber, type);
            }
            else
            {
                request = NamedPipeFrame.NewFrameWithBody(NamedPipeFrame.ClientMagicNumber, type, body);
            }

            return this.SendRequest(request, true);
        }

        public ObjectStateInfo GetItemStateInfo(string fullPath)
        {
            ObjectStateInfo stateInfo = new ObjectStateInfo()
            {
                ObjectState = RENLENIA_STATE_WRONG_PATH
            };

            string overlayIconName = null;
            // A null or empty path sends nothing and returns RENLENIA_STATE_WRONG_PATH with no
            // OverlayIcon.
            if (!string.IsNullOrEmpty(fullPath))
            {
                try
                {
                    NamedPipeFrame response = SendRequestNoException(RENLENIA_STATE_REQUEST, Encoding.Unicode.GetBytes(fullPath));
                    stateInfo.ObjectState = response.Code;
                    if (response.Body != null && response.Body.Length > 0)
                    {
                        stateInfo.Payload = Encoding.Unicode.GetString(response.Body);
                    }
                }
                catch (Exception e)
                {
                    // A failed request is only logged; ObjectState keeps its
                    // RENLENIA_STATE_WRONG_PATH default, which the switch maps to no icon.
                    logger.Warn(e);
                }

                // The switch sits outside the try, so an unrecognized code throws
                // InvalidOperationException to the caller. Example: reply code 21
                // (RENLENIA_STATE_LOCKED) shares OVERLAY_PENDING with code 19, so OverlayIcon
                // becomes that name combined with DirectoryUtils.OVERLAY_ICON_FODLER.
                switch (stateInfo.ObjectState)
                {
                    case RENLENIA_STATE_SYNCING:
                        overlayIconName = OVERLAY_SYNCING;
                        break;
                    case RENLENIA_STATE_UPTODATE:
                        overlayIconName = OVERLAY_UPTODATE;
                        break;
                    case RENLENIA_STATE_PENDING:
                    case RENLENIA_STATE_LOCKED:
                        overlayIconName = OVERLAY_PENDING;
                        break;
                    case RENLENIA_STATE_READONLY:
                        overlayIconName = OVERLAY_READONLY;
                        break;
                    case RENLENIA_STATE_PLACEHOLDER:
                        overlayIconName = OVERLAY_PLACEHOLDER;
                        break;
                    case RENLENIA_STATE_WRONG_PATH:
                    case RENLENIA_STATE_IGNORED:
                        // An empty name means these states get no overlay; the check below then
                        // leaves OverlayIcon null.
                        overlayIconName = string.Empty;
                        break;
                    default:
                        throw new InvalidOperationException($"Unknown object state {stateInfo.ObjectState}");
                }
            }

            if (!string.IsNullOrEmpty(overlayIconName))
            {
                stateInfo.OverlayIcon = Path.Combine(DirectoryUtils.OVERLAY_ICON_FODLER, overlayIconName);
            }

            return stateInfo;
        }

        private void PrepareOverlayIconCache()
        {
            // Loads the five icon files the switch can return; the wrong-path and ignored states
            // have none.
            foreach (var icon in new string[] { OVERLAY_PLACEHOLDER, OVERLAY_UPTODATE, OVERLAY_SYNCING, OVERLAY_PENDING, OVERLAY_READONLY })
            {
                var iconPath = Path.Combine(DirectoryUtils.OVERLAY_ICON_FODLER, icon);
                LoadAndCacheOverlayIcon(iconPath);
            }
        }

        private void LoadAndCacheOverlayIcon(string path)
        {
            // The lookup, the shell call and the insert share one lock, so a second caller for the
            // same path waits and then finds it cached if the first load succeeded.
            lock (_cacheLock)
            {
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                if (_overlayIconCache.ContainsKey(path))
                {
                    return;
                }

                var shinfo = new SHFILEINFO();
                var cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(shinfo);
                var imageListHandle = Shell32Utils.SHGetFileInfo(path, 0, ref shinfo, cbSize, 0x140u);

                // Only a non-zero result is cached; a failed load leaves the path out, so a later
                // call tries SHGetFileInfo again.
                if (imageListHandle != IntPtr.Zero)
                {
                    // Record in cache the fact that we've loaded the file.
                    _overlayIconCache.Add(path, null);
                    return;
                }

                return;
            }
        }

    }
}
