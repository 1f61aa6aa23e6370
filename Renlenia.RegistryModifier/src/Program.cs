/*
 * Entry point of the program. It parses the --file-path, --remove and --placeholder arguments,
 * expands the {{Platform}} and {{MaxVersion}} tokens in the file path, loads the XML file, and
 * either registers or unregisters its contents. Each stage logs its failure through log4net and
 * returns instead of throwing, so argument errors, a missing file and registry errors end as log
 * entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using log4net;

namespace Renlenia.RegistryModifier
{
    public class Program
    {
        private const string PlatformPlaceholder = "{{Platform}}";
        private const string MaxVersionPlaceholder = "{{MaxVersion}}";

        /// <summary>
        /// Matches placeholder arguments of the form "{{Name}}:value". For example,
        /// "{{Dir}}:C:\App" gives the key "{{Dir}}" and the value "C:\App". Group 1 keeps the
        /// braces, so the key equals the literal text replaced in Data.
        /// </summary>
        private static readonly Regex PlaceholderRegex =
            new Regex("^(\\{\\{\\w+?\\}\\}):(.+?)$", RegexOptions.Compiled);

        private static readonly ILog Logger = LogManager.GetLogger(typeof(Program));
        /// <summary>
        /// Used to rejoin path segments after they have been split on the separator character.
        /// </summary>
        private static readonly string DirectorySeparatorString = Path.DirectorySeparatorChar.ToString();

        public static void Main(string[] args)
        {
            StartArgs startArgs;
            try
            {
                startArgs = StartArgsParser<StartArgs>.Start()
                    .Define<string>("file-path", (o, value) =>
                    {
                        // Strips every leading and trailing double quote, so a path that was
                        // passed with its quotes intact still resolves.
                        o.FilePath = value.TrimStart('"').TrimEnd('"');
                    })
                    .Define<bool>("remove", (o, value) =>
                    {
                        o.Remove = value;
                    })
                    .Define<string>("placeholder", (o, value) =>
                    {
                        var match = PlaceholderRegex.Match(value.TrimStart('"').TrimEnd('"'));
                        // An argument that does not fit the pattern is ignored without any
                        // message, and a repeated key overwrites the earlier value.
                        if (match.Success && match.Groups.Count == 3)
                        {
                            o.PlaceholderMap[match.Groups[1].Value] = match.Groups[2].Value;
                        }
                    })
                    .End(args);
                // This runs inside the try block, so a missing --file-path, which leaves the path
                // null, fails here and is logged as an argument error.
                startArgs.FilePath = PrepareFilePath(startArgs.FilePath);
            }
            catch (Exception e)
            {
                Logger.Error($@"Failed to parse start args ({string.Join(", ", args)})", e);
                return;
            }

            if (!File.Exists(startArgs.FilePath))
            {
                Logger.Error($@"The file ({startArgs.FilePath}) was not found.");
                return;
            }

            try
            {
                ProcessStartArgs(startArgs);

                Logger.Info($@"{(startArgs.Remove ? "Unregister" : "Register")} success ({startArgs.FilePath}).");
            }
            catch (Exception e)
            {
                Logger.Error($@"{(startArgs.Remove ? "Unregister" : "Register")} failed ({startArgs.FilePath}).", e);
            }
        }

        private static void ProcessStartArgs(StartArgs startArgs)
        {
            // The root element of the file becomes the root node, and the parsed placeholders are
            // applied to every Data attribute.
            var rootNode = XElement.Load(startArgs.FilePath).ToRegistryKeyNode(startArgs.PlaceholderMap);
            if (startArgs.Remove)
            {
                rootNode.RemoveFromRegistry();
            }
            else
            {
                rootNode.AddToRegistry();
            }
        }

        /// <summary>
        /// First replaces {{Platform}} with x64 or x86, chosen by the bitness of the operating
        /// system. Each path segment that contains {{MaxVersion}} is then resolved from left to
        /// right. The segment is turned into a regex in which the token matches three dotted
        /// numbers, and it is replaced by the highest matching folder name in its parent directory.
        /// For example, C:\App\v{{MaxVersion}}\a.xml with folders v1.9.0 and v1.10.0 becomes
        /// C:\App\v1.10.0\a.xml.
        /// </summary>
        private static string PrepareFilePath(string filePath)
        {
            filePath = filePath.Replace(PlatformPlaceholder, Environment.Is64BitOperatingSystem ? "x64" : "x86");
            while (filePath.Contains(MaxVersionPlaceholder))
            {
                // Empty entries are kept, so a rooted path keeps its leading separator when rejoined.
                var parts = filePath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.None)
                    .ToList();
                var index = parts.FindIndex(item => item.Contains(MaxVersionPlaceholder));
                var parents = parts.Take(index);
                var parentDirectory = string.Join(DirectorySeparatorString, parents);
                var originItem = parts[index];
                var pattern = $"^{originItem.Replace(MaxVersionPlaceholder, @"(\d+?\.\d+?\.\d+?)")}$";
                var replaceWith = GetMaxVersionName(parentDirectory, new Regex(pattern, RegexOptions.Compiled));
                if (replaceWith is null)
                {
                    // With no parent directory or no matching folder, the loop stops and the token
                    // stays in the path, so the File.Exists check in Main then reports the file as
                    // not found.
                    break;
                }

                parts[index] = originItem.Replace(MaxVersionPlaceholder, replaceWith);
                filePath = string.Join(DirectorySeparatorString, parts);
            }

            return filePath;
        }

        /// <summary>
        /// Returns null when the directory is missing or no subfolder matches. Versions are
        /// compared numerically, so 1.10.0 ranks above 1.9.0. On a tie the first folder found is
        /// kept, and ToString(3) gives three parts such as "1.10.0".
        /// </summary>
        private static string GetMaxVersionName(string parentDirectory, Regex pattern)
        {
            if (!Directory.Exists(parentDirectory))
            {
                return null;
            }

            var folders = Directory.GetDirectories(parentDirectory)
                .Select(directory =>
                {
                    var name = Path.GetFileName(directory);
                    if (string.IsNullOrEmpty(name))
                    {
                        return (directory, version: (Version)null);
                    }

                    var match = pattern.Match(name);
                    if (!match.Success || match.Groups.Count != 2)
                    {
                        return (directory, version: (Version)null);
                    }

                    return (directory, version: Version.Parse(match.Groups[1].Value));
                })
                .Where(item => item.version != null)
                .ToArray();
            if (!folders.Any())
            {
                return null;
            }

            return folders.Aggregate((accumulate, item) => item.version > accumulate.version ? item : accumulate)
                .version.ToString(3);
        }
    }
}
