/*
 * Holds the command ids of the standard top-level menus of a shell frame window, so code can find
 * or extend those menus by id.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public class StandardFrameMenuIds
	{
		public const int FileMenuID		    = 0x8000;
		public const int EditMenuID		    = 0x8040;
		public const int ViewMenuID		    = 0x8080;
		public const int ToolsMenuID		= 0x80C0;
		public const int HelpMenuID		    = 0x8100;
		public const int FindMenuID         = 0x8140;
		public const int ExploreMenuID      = 0x8150;
        public const int FavoritesMenuID    = 0x8170;
    }
}
