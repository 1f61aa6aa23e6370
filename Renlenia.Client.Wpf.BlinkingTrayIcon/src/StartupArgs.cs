/*
 * Holds the user_id and giftTaskServer command-line values; the properties are only set by the
 * option callbacks in Initialize, so they stay null until it runs or when an option is absent.
 */
using SyvoNor.Utils;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon {
    public static class StartupArgs {
        public static string UserId { get; private set; }
        public static string GiftTaskServer { get; private set; }

        public static void Initialize(string[] args) {
            new OptionSet()
                .Add("user_id=", user => UserId = user)
                .Add("giftTaskServer=", serverUrl => GiftTaskServer = serverUrl)
                .Parse(args);
        }
    }
}
