/*
 * Represents a shortcut file whose name ends in ".nssyncsc" on an NTFS partition. Its alternate
 * data stream carries, as JSON, a downstream file command bean and the sandbox identifier. The
 * public constructor captures a live command, and ToCommand rebuilds one only for the matching
 * sandbox. The static helpers test for, read, delete and strip the suffix of such paths, each
 * relying on the extension check in IsShortcut.
 */
using System;
using System.IO;
using Renlenia.Common.Commands;
using log4net;
using Newtonsoft.Json;
using Renlenia.Common.Utils;
using static Renlenia.Common.Commands.DownstreamObjectCommand;
using SyvoNor.Utils;
using Pri.LongPath;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common
{
	[JsonObject(MemberSerialization.OptIn)]
	public class NSSyncShortcut
	{
		public const string NS_SYNC_FILE_EXT = ".nssyncsc";

		[JsonProperty]
		private SandboxIdentifier sandboxId;
		[JsonProperty]
		private EntityBean cmdBean;

		[JsonConstructor]
		private NSSyncShortcut() { }

		/// <summary>
		/// If provided command is deleted or is not a file, the state check fails.
		/// </summary>
		public NSSyncShortcut(DownstreamObjectCommand cmd)
		{
			// Only commands for existing files can become shortcuts.
			Preconditions.CheckState(!cmd.Deleted, "The command is deleted.");
			Preconditions.CheckState(cmd.ObjectType == ObjectType.FILE, "The command is not a file.");
			this.sandboxId = cmd.RenleniaPath.Sandbox.Identifier;
			this.cmdBean = cmd.ToBean();
		}

		private static readonly ILog log = LogManager.GetLogger(typeof(NSSyncShortcut));

		public SandboxIdentifier SandboxId
		{
			get
			{
				return sandboxId;
			}
		}

		public string ToJson()
		{
			return JsonUtils.SerializeObject(this);
		}

		private static NSSyncShortcut FromJson(string json)
		{
			return JsonUtils.DeserializeObject<NSSyncShortcut>(json);
		}

		public static void AppendSuffixAndRemove(RenleniaPath nsPath, bool throwIfFailed)
		{
			AppendSuffixAndRemove(nsPath.ToAbsolutePath(), throwIfFailed);
		}

		/// <summary>
		/// Derives the shortcut path by appending the extension, so "b.txt" becomes
		/// "b.txt.nssyncsc".
		/// </summary>
		public static void AppendSuffixAndRemove(string absPath, bool throwIfFailed)
		{
			Remove(absPath + NS_SYNC_FILE_EXT, throwIfFailed);
		}

		/// <summary>
		/// 移除指定路径上的shortcut文件. 如果指定的文件不是shortcut文件将忽略该操作.移除的过程中发生异常将记录异常信息.
		/// </summary>
		public static void Remove(string absPath, bool throwIfFailed)
		{
			// Paths longer than 32000 characters are logged and left alone.
			if (absPath.Length > 32000)
			{
				log.InfoFormat("The path of shortcut file is too long {0}", absPath);
				return;
			}

			if (!IsShortcut(absPath))
			{
				return;
			}
			if (!File.Exists(absPath))
			{
				return;
			}
			try
			{
                // The read-only attribute is cleared first, because deleting a read-only file
                // fails.
                IOUtils.RemoveFileReadonlyAttribute(absPath);
				File.Delete(absPath);
			}
			catch (System.IO.FileNotFoundException) {}
			catch (System.IO.DirectoryNotFoundException) {}
			catch (Exception e)
			{
				if (throwIfFailed)
				{
					throw new System.IO.IOException("fail to delete shortcut" + absPath, e);
				}
				else
				{
					log.Warn("fail to delete shortcut" + absPath, e);
				}
			}
		}

		/// <returns>如果指定路径的文件并不存在返回 null</returns>
		public static NSSyncShortcut Read(string absPath)
		{
			// Requires a shortcut path. A missing stream returns null, and bad JSON is logged as a
			// warning and returns null.
			Preconditions.CheckArgument(IsShortcut(absPath), "File {0} is not a shortcut", absPath);
			var (succ, data) = NTFSUtils.ReadAdsString(absPath, NtfsStreamNames.Shortcut);
			if (!succ)
			{
				return null;
			}
			try
			{
				return FromJson(data);
			}
			catch
			{
				log.Warn("Failed deserializing json from file." + data);
				return null;
			}
		}

		/// <summary>
		/// 该路径的文件是否为一个Renlenia Sync shortcut.
		/// 事实上，匹配文件后缀名.
		/// </summary>
		public static bool IsShortcut(string absPath)
		{
			// Paths not on NTFS are never shortcuts, since the data lives in an alternate data
			// stream.
			if (!absPath.IsOnNTFSPartition(true))
			{
				return false;
			}

			var ext = Path.GetExtension(absPath);

			return !string.IsNullOrEmpty(ext)
					&& ext.Equals(NS_SYNC_FILE_EXT, StringComparison.InvariantCultureIgnoreCase);
		}

		public DownstreamObjectCommand ToCommand(NSSandbox sandbox)
		{
			Preconditions.CheckArgument(sandbox.Identifier.Equals(sandboxId), "Try to restore a NSSyncShortcut to" +
				"command while given sandbox is different with the one shortcut recorded.");

			return new DownstreamObjectCommand(sandbox, cmdBean);
		}

		/// <summary>
		/// 将附属在该路径尾的'.nssyncsc'删除, 如果该路径不是一个路径'.nssyncsc'的shortcut将会抛出异常.
		/// </summary>
		/// <exception cref="ArgumentException">如果给定路径不是一个 shortcut 文件路径的话将抛出异常</exception>
		public static string RemoveSuffix(string path)
		{
			Preconditions.CheckArgument(IsShortcut(path));
			// Cuts off exactly the suffix length. Because the extension match ignores case,
			// "b.txt.NSSYNCSC" also becomes "b.txt".
			return path.Substring(0, path.Length - NS_SYNC_FILE_EXT.Length);
		}
	}
}
