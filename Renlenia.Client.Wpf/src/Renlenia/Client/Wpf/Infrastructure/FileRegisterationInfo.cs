/*
 * Holds the settings for registering or unregistering a file type and converts them to and from a
 * '|'-separated argument string. FromCommandArgs expects the same fields in the same order, with
 * one field per array element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renlenia.Client.Wpf.Infrastructure
{
    public class FileRegisterationInfo
    {
        public bool IsUnregister { get; set; }
        public bool RegisterInHKCU { get; set; }
        public string ProgId { get; set; }
        public string AppUserModelId { get; set; }
        public string ProgIdDefaultValue { get; set; }
        public string DefaultIconDefaultValue { get; set; }
        public string CommandDefaultValue { get; set; }
        public string ShellNewFileName { get; set; }
        public List<string> FileExtensions { get; set; }

        /// <summary>
        /// Fields 0–7 are fixed, and each extension becomes its own field from index 8 on. For
        /// example, false, true, "P", …, [".a", ".b"] gives "False|True|P|…|.a|.b". No value may
        /// contain '|', or the later fields shift. FileExtensions must be non-null.
        /// </summary>
        public string ToCommandArgs()
        {
            return $"{IsUnregister}|" +
                   $"{RegisterInHKCU}|" + //1
                   $"{ProgId}|" + //2
                   $"{AppUserModelId}|" + //3
                   $"{ProgIdDefaultValue}|" + //4
                   $"{DefaultIconDefaultValue}|" + //5
                   $"{CommandDefaultValue}|" + //6
                   $"{ShellNewFileName}|" + //7
                   string.Join("|", FileExtensions); //8
        }

        /// <summary>
        /// Needs at least eight elements, and the first two must be "True" or "False" in any case.
        /// Everything from index 8 becomes FileExtensions, so an empty trailing field turns into
        /// one empty extension.
        /// </summary>
        public static FileRegisterationInfo FromCommandArgs(string[] args)
        {
            return new FileRegisterationInfo {
                IsUnregister = bool.Parse(args[0]),
                RegisterInHKCU = bool.Parse(args[1]),
                ProgId = args[2],
                AppUserModelId = args[3],
                ProgIdDefaultValue = args[4],
                DefaultIconDefaultValue = args[5],
                CommandDefaultValue = args[6],
                ShellNewFileName = args[7],
                FileExtensions = args.Skip(8).ToList(),
            };
        }
    }
}
