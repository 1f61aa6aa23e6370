/*
 * Builds a TStartArgs from arguments of the form --name or --name=value, using handlers that are
 * registered fluently. The calls run in order: Start, then Define once per option, then End. End
 * checks the format of every argument before it runs any handler, so a single malformed argument
 * throws without any option being applied. Names without a registered handler are ignored.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Renlenia.RegistryModifier
{
    public class StartArgsParser<TStartArgs>
        where TStartArgs : new()
    {
        /// <summary>
        /// "--remove" gives the key remove with no value, which End turns into "true".
        /// "--file-path=C:\a=b" keeps everything after the first equals sign, because the lazy
        /// group has to reach the end. "--x=" does not match and is rejected.
        /// </summary>
        private static readonly Regex ArgsParseRegex = new Regex("^--([\\w-]+?)(?:=(.+?))?$", RegexOptions.Compiled);

        public const string KeyPrefix = "--";
        public const string KeyValueJoiner = "=";
        public const string StringTrue = "true";

        private readonly Dictionary<string, Action<TStartArgs, string>> _parsers =
            new Dictionary<string, Action<TStartArgs, string>>();

        private StartArgsParser()
        {
        }

        public static StartArgsParser<TStartArgs> Start()
            => new StartArgsParser<TStartArgs>();

        /// <summary>
        /// The string is converted through Convert.ChangeType when End runs the handler. For
        /// example, "true" becomes a bool, while "yes" for a bool throws FormatException at that
        /// point.
        /// </summary>
        public StartArgsParser<TStartArgs> Define<T>(string name, Action<TStartArgs, T> parser)
        {
            if (parser is null)
            {
                throw new ArgumentNullException(nameof(parser));
            }

            return Define(name, (o, value) =>
            {
                var convert = (T)Convert.ChangeType(value, typeof(T));
                parser.Invoke(o, convert);
            });
        }

        public StartArgsParser<TStartArgs> Define(string name, Action<TStartArgs, string> parser)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (parser is null)
            {
                throw new ArgumentNullException(nameof(parser));
            }

            // Dictionary.Add throws ArgumentException if the same option name is defined twice.
            _parsers.Add(name, parser);
            return this;
        }

        public TStartArgs End(string[] args)
        {
            var startArgs = new TStartArgs();
            var keyValues = new List<(string key, string value)>();
            foreach (var arg in args)
            {
                var match = ArgsParseRegex.Match(arg);
                if (match.Success && match.Groups.Count == 3)
                {
                    var value = string.IsNullOrEmpty(match.Groups[2].Value)
                        ? StringTrue
                        : match.Groups[2].Value;
                    keyValues.Add((match.Groups[1].Value, value));
                }
                else
                {
                    throw new ArgumentException("Invalid startup parameter.", arg);
                }
            }

            // Handlers run in the order of the arguments, so a repeated option is applied once for
            // each occurrence.
            foreach (var (key, value) in keyValues)
            {
                if (_parsers.TryGetValue(key, out var parser))
                {
                    parser.Invoke(startArgs, value);
                }
            }

            return startArgs;
        }
    }
}
