using System;
using LogicNP.EZNamespaceExtensions;
using Xunit;

namespace LogicNP.EZNamespaceExtensions.Tests
{
	public class ShellMenuTests
	{
		[Fact]
		public void ItemsTakeConsecutiveIdsFromTheFirstId()
		{
			// No native menu: the model alone, as ContextMenuImpl builds it for ids 100 to 199.
			ShellMenu menu = new ShellMenu(IntPtr.Zero, 100);
			ShellMenuItem open = menu.AddItem("Open", "open", "Opens the item");
			// A separator still takes an id, so Copy gets 102, not 101.
			ShellMenuItem sep = menu.AddItem("");
			sep.Separator = true;
			ShellMenuItem copy = menu.AddItem("Copy", "copy", "Copies the item");

			Assert.Equal(new[] { 100, 101, 102 }, new[] { open.CommandId, sep.CommandId, copy.CommandId });
			// Relative ids count from the first id, so 2 is 100 + 2 = 102. 3 is past the last item
			// and gives null.
			Assert.Same(copy, menu.menuData.MenuItemFromCmdIDRelative(2));
			Assert.Same(open, menu.menuData.MenuItemFromCmdIDAbsolute(100));
			Assert.Null(menu.menuData.MenuItemFromCmdIDRelative(3));
			Assert.Equal("copy", copy.Verb);
			Assert.Equal("Copies the item", copy.HelpString);
			Assert.Equal(3, menu.ItemCount);
		}

		[Fact]
		public void SubMenuItemsShareTheRootIdRange()
		{
			ShellMenu menu = new ShellMenu(IntPtr.Zero, 10);
			ShellMenuItem parent = menu.AddItem("New");
			// SubMenu stays null until HasSubMenu is set.
			Assert.Null(parent.SubMenu);

			parent.HasSubMenu = true;
			ShellMenuItem folder = parent.SubMenu.AddItem("Folder", "newfolder", "");
			ShellMenuItem after = menu.AddItem("Refresh", "refresh", "");

			// The submenu draws on the root's counter: New is 10, Folder is 11, and Refresh, added
			// to the root afterwards, is 12.
			Assert.Equal(11, folder.CommandId);
			Assert.Equal(12, after.CommandId);
			Assert.Same(folder, menu.menuData.MenuItemFromCmdIDRelative(1));
			Assert.Same(parent.SubMenu, folder.Menu);
			// The verb-only form: text and verb are the same, no help.
			Assert.Equal("New", parent.Verb);
			Assert.Equal(string.Empty, parent.HelpString);
		}
	}
}
