/*
 * Writes and removes the registry and file-system entries that make an NSEFolder type appear in
 * the Windows shell. NSETargetInfoFromType builds the NSETargetInfo by creating an instance of the
 * type. Register then adds the class key under HKCR\CLSID, the target entries, the approval, an
 * optional property schema and a shell change notice, and Unregister undoes these steps in the
 * same order. The target decides the second step: a desktop.ini in a file-system folder, a URL
 * protocol key, or a subkey under an Explorer Namespace key.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Security;
using Microsoft.Win32;
using LogicNP.EZNamespaceExtensions.PropertySystem;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Registers and unregisters a namespace extension with the shell.
	/// </summary>
	internal class NSEExtensionRegistrar
	{
		private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(NSEExtensionRegistrar));

		private readonly NSETargetInfo nti;
		private readonly System.Type type;

		internal NSEExtensionRegistrar(System.Type type, NSETargetInfo nti)
		{
			this.type = type;
			this.nti = nti;
		}

		/// <summary>
		/// NSETargetInfoFromType function
		/// </summary>
		internal static NSETargetInfo NSETargetInfoFromType(System.Type t)
		{
			// Requires a public parameterless constructor, since Activator throws otherwise. It
			// returns null for a type that is not an NSEFolder, for one without a public
			// GetNSETargetInfo method, and for a method whose result is not an NSETargetInfo.
			NSETargetInfo ret = null;

			// 'new' the type
			System.Object o = Activator.CreateInstance(t);
			if (o == null)
			{
				return null;
			}

			// make sure it's an NSEFolder object
			NSEFolder p = o as NSEFolder;
			if (p == null)
			{
				return null;
			}

			// get the target info
			MethodInfo m = t.GetMethod("GetNSETargetInfo");
			if (m != null)
			{
				ret = m.Invoke(p, null) as NSETargetInfo;
			}

			return ret;
		}

		/// <summary>
		/// Register function
		/// </summary>
		internal void Register()
		{
			// One catch that only logs covers every step, so a failure silently stops the
			// remaining steps and keeps whatever was written so far; a null nti makes the whole
			// call a no-op.
			try
			{
				// validate nti
				if (nti == null)
				{
					return;
				}

				// add entries under the CLSID key
				AddCLSIDEntries();

				// add our namespace extension key
				AddTargetEntries();

				// add to approved list
				Win32.ExtensionAddApproved(type);

				if (Win32.IsWin7OrHigher) // PropertyStore propdesc
				{
					// The schema file is looked up beside this library's own assembly, not beside
					// the registered type's assembly, and is registered only when it exists.
					var assemDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					if (!string.IsNullOrEmpty(assemDir))
					{
						var filePath = Path.Combine(assemDir, "Renlenia.propdesc");
						if (File.Exists(filePath))
						{
							PropertySystem.PropertySystem.RegisterPropertySchema(filePath);
						}
					}
				}

				// inform the shell
				Win32.SHChangeNotify(ShellChangeEvents.AssocChanged, ShellChangeFlags.IdList, IntPtr.Zero, IntPtr.Zero);
			}
			catch (Exception e)
			{
				Log.Warn(e);
			}
		}

		/// <summary>
		/// UnRegister function
		/// </summary>
		internal void Unregister()
		{
			try
			{
				// validate nti
				if (nti == null)
				{
					return;
				}

				// remove entries under the clsid key
				RemoveCLSIDEntries();

				// remove our namespace extension key
				RemoveTargetEntries();

				// remove from approved list
				Win32.ExtensionRemoveApproved(type);

				if (Win32.IsWin7OrHigher) // PropertyStore propdesc
				{
					var assemDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					if (!String.IsNullOrEmpty(assemDir))
					{
						var filePath = Path.Combine(assemDir, "Renlenia.propdesc");
						if (File.Exists(filePath))
						{
							PropertySystem.PropertySystem.UnregisterPropertySchema(filePath);
						}
					}
				}

				// inform the shell
				Win32.SHChangeNotify(ShellChangeEvents.AssocChanged, ShellChangeFlags.IdList, IntPtr.Zero, IntPtr.Zero);
			}
			catch (Exception e)
			{
				Log.Warn(e);
			}
		}

		/// <summary>
		/// AddCLSIDEntries function
		/// </summary>
		private void AddCLSIDEntries()
		{
			// CreateSubKey opens HKCR\CLSID\{guid} or creates it, so the same code serves a first
			// registration and a re-registration that overwrites values.
			using (RegistryKey clsid = GetClsidKey())
			{
				// ShellFolder subkey
				using (RegistryKey shellFolder = clsid.CreateSubKey("ShellFolder"))
				{
					// Attributes
					uint attrib = (uint)nti.Attributes;
					// RegistryValueKind.DWord needs an int, so the flags are reinterpreted bit for
					// bit: a uint such as 0xA0000000 becomes a negative int but is stored with the
					// same bits.
					shellFolder.SetValue("Attributes", unchecked((int)attrib), RegistryValueKind.DWord);

					// QueryForOverlay
					shellFolder.SetValue("QueryForOverlay", "");

					// WantsFORPARSING
					shellFolder.SetValue("WantsFORPARSING", "");
				}

				// root node properties
				foreach (DictionaryEntry de in nti.rootNodeProperties)
				{
					// Each root property becomes a value of the class key, named by its key's
					// string form; the registry picks the value kind from the object's runtime
					// type.
					clsid.SetValue(de.Key.ToString(), de.Value);
				}

				// default name
				clsid.SetValue(null, nti.Name);

				// infotip
				if (nti.InfoTip != null)
				{
					clsid.SetValue("InfoTip", nti.InfoTip);
				}

				// tile info
				if (nti.TileInfo != null)
				{
					// The tile text is stored under its own value, and TileInfo points the shell
					// at that value as a property-list entry.
					clsid.SetValue("TileInfo", "prop:System.ItemAuthors");
					clsid.SetValue("System.ItemAuthors", nti.TileInfo);
				}

				// sort order
				clsid.SetValue("SortOrderIndex", nti.SortOrderIndex, RegistryValueKind.DWord);

				// default icon subkey
				string iconString = GetIconString(nti.IconFile, nti.IconIndex, type);
				if (iconString != null && iconString != string.Empty)
				{
					using (RegistryKey defaultIcon = clsid.CreateSubKey("DefaultIcon"))
					{
						defaultIcon.SetValue(null, iconString);
					}
				}

				// Control Panel category
				if (nti.Target == NSETarget.ControlPanel
					&& nti.ControlPanelCategory != ControlPanelCategory.None)
				{
					// Written only for Control Panel targets whose category is not None, using the
					// same bit-for-bit cast as Attributes.
					clsid.SetValue("{305CA226-D286-468e-B848-2B2E8E697B74} 2", unchecked((int)(uint)nti.ControlPanelCategory), RegistryValueKind.DWord);
				}
			}
		}

		/// <summary>
		/// GetIconFromResource function
		/// </summary>
		internal static Icon GetIconFromResource(Type type, string resName)
		{
			// Accepts two forms. A plain name is read as a manifest resource, and
			// "base.resources,key" names an entry inside a .resources file. For example,
			// "App.Images.resources,Folder" gives base name "App.Images" and key "Folder". Null or
			// empty input, a missing stream or a non-Icon entry yields null.
			if (resName == null || resName.Length == 0)
			{
				return null;
			}

			int idx = resName.IndexOf(',');
			Icon ret = null;

			if (idx == -1)
			{
				Stream iconStream = type.Assembly.GetManifestResourceStream(resName);
				if (iconStream != null)
				{
					ret = new Icon(iconStream);
					iconStream.Close();
				}
			}
			else
			{
				string resBaseName = resName.Substring(0, idx).Replace(".resources", "");
				string resProp = resName.Substring(idx + 1);
				ResourceManager rm = new ResourceManager(resBaseName, type.Assembly);
				ret = rm.GetObject(resProp) as Icon;
				rm.ReleaseAllResources();
			}

			return ret;
		}

		/// <summary>
		/// GetIconString function
		/// </summary>
		internal static string GetIconString(string iconFile, int iconIndex, System.Type type)
		{
			// Produces the "path,index" form that DefaultIcon uses. When iconFile is not an
			// embedded icon, it is taken as a file path, and an empty one stands for the type's
			// own assembly: iconFile "" with index 3 gives "<assembly path>,3".
			Icon fromRes = GetIconFromResource(type, iconFile);
			if (fromRes == null)
			{
				return ((iconFile == string.Empty) ? type.Assembly.Location : iconFile) + "," + iconIndex.ToString();
			}

			// save out the file
			string tmpLoc = type.Assembly.Location;
			tmpLoc = Path.GetDirectoryName(tmpLoc);
			tmpLoc = Path.Combine(tmpLoc, iconFile);
			if (!tmpLoc.ToLower().EndsWith(".ico"))
			{
				tmpLoc += ".ico";
			}
			FileStream icoFile = File.Create(tmpLoc);
			fromRes.Save(icoFile);
			icoFile.Close();
			fromRes.Dispose();

			return tmpLoc + ",0";
		}

		/// <summary>
		/// AddTargetEntries function
		/// </summary>
		private void AddTargetEntries()
		{
			// A file-system folder gets no registry entry here: desktop.ini binds the folder to
			// the class, and an empty folder path skips the step.
			if (nti.Target == NSETarget.FileSystemFolder)
			{
				if (nti.FileSystemFolder == string.Empty)
				{
					return;
				}

				// create the dir
				if (!Directory.Exists(nti.FileSystemFolder))
				{
					Directory.CreateDirectory(nti.FileSystemFolder);
				}
				DirectoryInfo d = new DirectoryInfo(nti.FileSystemFolder);

				// create the desktop.ini file
				String desktopIniPath = Path.Combine(d.FullName, "desktop.ini");
				try
				{
					using (StreamWriter sw = File.CreateText(desktopIniPath))
					{
						sw.WriteLine(@"[.ShellClassInfo]");
						sw.WriteLine("CLSID=" + type.GUID.ToString("B"));
						sw.Close();
					}
				}
				catch (Exception e)
				{
					Log.Warn(e);
				}

				// mark the desktop.ini as hidden
				FileInfo f = new FileInfo(desktopIniPath);
				// Explorer reads a folder's desktop.ini only when the folder has the system or
				// read-only attribute, hence both flags on the folder below. If desktop.ini could
				// not be created, this attribute change throws into Register's catch.
				f.Attributes |= FileAttributes.Hidden;

				// mark the folder as system AND read-only
				d.Attributes |= FileAttributes.System | FileAttributes.ReadOnly;

				// all done
				return;
			}

			// below are Namespace extension and protocol handlers
			using (RegistryKey tgt = ((nti.Target == NSETarget.ProtocolHandler)
																 ? Registry.ClassesRoot.CreateSubKey(nti.Protocol)
																 : GetTargetKey()))
			{
				// protocol handlers
				if (nti.Target == NSETarget.ProtocolHandler)
				{
					// A protocol handler gets its own HKCR key named by nti.Protocol. ShellFolder
					// names the class, "URL Protocol" marks the key as a URL scheme, and the open
					// command passes the URL to explorer as %1.
					tgt.SetValue("ShellFolder", type.GUID.ToString("B"));
					tgt.SetValue(("URL Protocol"), string.Empty);
					using (RegistryKey shellNode = tgt.CreateSubKey(@"Shell\Open\Command"))
					{
						shellNode.SetValue(string.Empty, @"explorer ""%1""");
					}
					return;
				}

				// namespace extension
				using (RegistryKey subKey = tgt.CreateSubKey(type.GUID.ToString("B")))
				{
					// Other targets get a subkey named by the braced class GUID under the Explorer
					// Namespace key, with the display name as its default value.
					subKey.SetValue(null, nti.Name);
				}
			}
		}

		/// <summary>
		/// GetClsidKey function
		/// </summary>
		private RegistryKey GetClsidKey()
		{
			return Registry.ClassesRoot.CreateSubKey("CLSID\\" + type.GUID.ToString("B"));
		}

		/// <summary>
		/// GetTargetKey function
		/// </summary>
		private RegistryKey GetTargetKey()
		{
			// AllUsers writes under HKLM, which needs administrative rights, and every other
			// visibility uses HKCU; MyComputer, for example, yields
			// Software\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\Namespace.
			if (nti.NSEVisibility == NSEVisibility.AllUsers)
			{
				return Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\" + TargetNameFromNSETarget(nti.Target) + @"\Namespace");
			}
			else
			{
				return Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\" + TargetNameFromNSETarget(nti.Target) + @"\Namespace");
			}
		}

		/// <summary>
		/// TargetNameFromNSETarget function
		/// </summary>
		private string TargetNameFromNSETarget(NSETarget nseTarget)
		{
			switch (nseTarget)
			{
				case NSETarget.ControlPanel:
					return "ControlPanel";
				case NSETarget.Desktop:
					return "Desktop";
				case NSETarget.MyComputer:
					return "MyComputer";
				case NSETarget.NetworkNeighborhood:
					return "NetworkNeighborhood";
				case NSETarget.NetworkNeighborhoodEntireNetwork:
					return "NetworkNeighborhood\\EntireNetwork";
				case NSETarget.RemoteComputer:
					return "RemoteComputer";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// RemoveCLSIDEntries function
		/// </summary>
		private void RemoveCLSIDEntries()
		{
			using (RegistryKey clsid = GetClsidKey())
			{
				// Only these three items are removed, and the false arguments make missing ones
				// no-ops instead of exceptions.
				clsid.DeleteSubKey("ShellFolder", false);
				clsid.DeleteValue("InfoTip", false);
				clsid.DeleteSubKey("DefaultIcon", false);
			}
		}

		/// <summary>
		/// RemoveTargetEntries function
		/// </summary>
		private void RemoveTargetEntries()
		{
			if (nti.Target == NSETarget.FileSystemFolder)
			{
				if (nti.FileSystemFolder == string.Empty)
				{
					return;
				}

				// get info
				DirectoryInfo d = new DirectoryInfo(nti.FileSystemFolder);

				// remove the attribs
				try
				{
					d.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.System);
				}
				catch (Exception e)
				{
					Log.Warn(e);
				}

				// delete the desktop.ini
				String desktopIniPath = Path.Combine(d.FullName, "desktop.ini");
				try
				{
					File.Delete(desktopIniPath);
				}
				catch (Exception e)
				{
					Log.Warn(e);
				}

				// all done
				return;
			}

			// protocol handlers
			if (nti.Target == NSETarget.ProtocolHandler)
			{
				// DeleteSubKeyTree throws when the protocol key is absent, and Unregister's catch
				// logs that.
				Registry.ClassesRoot.DeleteSubKeyTree(nti.Protocol);
				return;
			}

			// namespace extensions
			using (RegistryKey tgt = GetTargetKey())
			{
				tgt.DeleteSubKey(type.GUID.ToString("B"), false);
			}
		}

		/// <summary>
		/// TargetCLSID function
		/// </summary>
		internal static string TargetCLSID(NSETarget nseTarget)
		{
			// Returns a parsing-path prefix of ::{clsid}\ segments for the target's shell folder,
			// with Control Panel nested under the first segment; any other target gives an empty
			// string.
			string ret = string.Empty;

			switch (nseTarget)
			{
				case NSETarget.ControlPanel:
					ret = @"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}\::{21EC2020-3AEA-1069-A2DD-08002B30309D}\";
					break;
				case NSETarget.MyComputer:
					ret = @"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}\";
					break;
				case NSETarget.NetworkNeighborhood:
					ret = @"::{208D2C60-3AEA-1069-A2D7-08002B30309D}\";
					break;
			}

			return ret;
		}
	}
}
