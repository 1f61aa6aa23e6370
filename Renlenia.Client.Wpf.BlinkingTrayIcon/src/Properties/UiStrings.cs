/*
 * Resource keys for the tray context menu texts, scoped to Embedding.ResourceStrings so XAML can
 * look up the Exit and open-client strings.
 */
using System.Windows;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Properties
{
    public static class UiStrings
    {
        public static readonly ComponentResourceKey ContextMenu_Exit =
            new ComponentResourceKey(typeof(Embedding.ResourceStrings), "ContextMenu_Exit");

        public static readonly ComponentResourceKey ContextMenu_OpenRenleniaClient =
            new ComponentResourceKey(typeof(Embedding.ResourceStrings), "ContextMenu_OpenRenleniaClient");
    }
}
