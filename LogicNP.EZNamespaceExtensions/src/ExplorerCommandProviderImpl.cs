using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Hands the folder's command bar commands to Explorer.
	/// </summary>
	internal class ExplorerCommandProviderImpl : IExplorerCommandProvider
	{
		private readonly ExplorerCommand[] commands;

		internal ExplorerCommandProviderImpl(ExplorerCommand[] commands, NSEFolder folder)
		{
			this.commands = commands;
			// Every command is bound to this folder. A command array shared with another provider
			// points at whichever folder bound it last.
			foreach(ExplorerCommand c in commands)
			{
				c.folder = folder;
			}
		}

		public unsafe int GetCommands(IntPtr punkSite, ref Guid riid, IntPtr* ppv)
		{
			*ppv = IntPtr.Zero;
			return Win32.QueryAndRelease(Marshal.GetComInterfaceForObject(new CommandEnumerator(commands, 0), typeof(IEnumExplorerCommand)), ref riid, ppv);
		}

		public unsafe int GetCommand(ref Guid rguidCommandId, ref Guid riid, IntPtr* ppv)
		{
			*ppv = IntPtr.Zero;
			foreach(ExplorerCommand c in commands)
			{
				// The first command with a matching CanonicalName wins. No match returns E_FAIL.
				if(c.CanonicalName == rguidCommandId)
				{
					return Win32.QueryAndRelease(Marshal.GetComInterfaceForObject(c, typeof(IExplorerCommand)), ref riid, ppv);
				}
			}
			return Win32.E_FAIL;
		}

		/// <summary>
		/// IEnumExplorerCommand over a fixed array of commands.
		/// </summary>
		private class CommandEnumerator : IEnumExplorerCommand
		{
			private readonly ExplorerCommand[] commands;
			private int position;

			internal CommandEnumerator(ExplorerCommand[] commands, int position)
			{
				this.commands = commands;
				this.position = position;
			}

			public unsafe int Next(uint celt, IntPtr* pUICommand, uint* pceltFetched)
			{
				uint fetched = 0;
				while(fetched < celt && position < commands.Length)
				{
					// pUICommand must have room for celt entries. Each pointer comes from
					// GetComInterfaceForObject holding a reference, which the caller releases.
					pUICommand[fetched++] = Marshal.GetComInterfaceForObject(commands[position++], typeof(IExplorerCommand));
				}
				if(pceltFetched != null)
				{
					*pceltFetched = fetched;
				}
				return fetched == celt ? Win32.S_OK : Win32.S_FALSE;
			}

			public int Skip(uint celt)
			{
				// Summed as long so a celt above int.MaxValue cannot overflow, then clamped at the
				// end.
				position = (int)Math.Min((long)commands.Length, position + (long)celt);
				return position < commands.Length ? Win32.S_OK : Win32.S_FALSE;
			}

			public int Reset()
			{
				position = 0;
				return Win32.S_OK;
			}

			public unsafe int Clone(IntPtr* ppenum)
			{
				*ppenum = Marshal.GetComInterfaceForObject(new CommandEnumerator(commands, position), typeof(IEnumExplorerCommand));
				return Win32.S_OK;
			}
		}
	}
}
