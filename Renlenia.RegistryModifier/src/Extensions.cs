/*
 * Reads an XML description of registry keys and values into a tree of RegistryKeyNode objects,
 * then writes that tree into the Windows registry or deletes it from there. ToRegistryKeyNode
 * builds the tree recursively. While it does so, it resolves the Remove and Override flags by
 * inheritance from the parent key and substitutes placeholders in value data. AddToRegistry and
 * RemoveFromRegistry then walk the same tree, starting at the hive named by the root element. That
 * root name must be HKLM, HKCU or HKCR, because any other name maps to no key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Renlenia.RegistryModifier
{
    public static class Extensions
    {
        /// <summary>
        /// The root element needs a Name attribute, or ArgumentNullException is thrown. The root
        /// itself is never removable, and it keeps the default Override of true. Because the flag
        /// is inherited with OR, every parsed node therefore ends up with Override true.
        /// </summary>
        public static RegistryKeyNode ToRegistryKeyNode(this XElement root,
            IDictionary<string, string> placeholderMap = null)
        {
            var rootNode = new RegistryKeyNode
            {
                Name = root.Attribute("Name")?.Value ?? throw new ArgumentNullException(),
                CanRemove = false,
            };
            ParseRegisterKeyNode(root, rootNode, placeholderMap);
            return rootNode;
        }

        public static void RemoveFromRegistry(this RegistryKeyNode rootNode) =>
            RemoveFromRegistry(rootNode.Name.ToRegistryKey(), rootNode);

        public static void AddToRegistry(this RegistryKeyNode rootNode) =>
            AddToRegistry(rootNode.Name.ToRegistryKey(), rootNode);

        /// <summary>
        /// A null or empty type gives None, and any text other than the six listed REG_ names gives
        /// Unknown. The match is case-sensitive, so "reg_sz" gives Unknown.
        /// </summary>
        private static RegistryValueKind ToRegistryValueKind(this string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                return RegistryValueKind.None;
            }

            switch (type)
            {
                case "REG_BINARY":
                    return RegistryValueKind.Binary;
                case "REG_DWORD":
                    return RegistryValueKind.DWord;
                case "REG_EXPAND_SZ":
                    return RegistryValueKind.ExpandString;
                case "REG_MULTI_SZ":
                    return RegistryValueKind.MultiString;
                case "REG_QWORD":
                    return RegistryValueKind.QWord;
                case "REG_SZ":
                    return RegistryValueKind.String;
                default:
                    return RegistryValueKind.Unknown;
            }
        }

        /// <summary>
        /// Only the three hive abbreviations are recognised. Any other name, including full names
        /// such as HKEY_CURRENT_USER, returns null.
        /// </summary>
        private static RegistryKey ToRegistryKey(this string name)
        {
            switch (name)
            {
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKCR":
                    return Registry.ClassesRoot;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Works depth-first: each Key element is fully parsed with its own subtree before the next
        /// one, and the Value elements of a key come after all of its child keys. A missing Name on
        /// a Key, or a missing Type on a Value, throws ArgumentNullException.
        /// </summary>
        private static void ParseRegisterKeyNode(XContainer element, RegistryKeyNode node,
            IDictionary<string, string> placeholderMap)
        {
            foreach (var item in element.Elements("Key"))
            {
                var keyNode = new RegistryKeyNode
                {
                    Parent = node,
                    Name = item.Attribute("Name")?.Value ?? throw new ArgumentNullException(),
                    CanRemove = item.GetCanRemove(node.CanRemove),
                    Override = item.GetOverride(node.Override),
                };
                node.Children.Add(keyNode);
                ParseRegisterKeyNode(item, keyNode, placeholderMap);
            }

            foreach (var item in element.Elements("Value"))
            {
                var originData = item.Attribute("Data")?.Value;
                // Each map entry is applied in turn to the text produced by the previous one. For
                // example, Data "{{Dir}}\a.dll" with {{Dir}} mapped to C:\App becomes
                // C:\App\a.dll. A missing Data attribute becomes an empty string and is not
                // substituted.
                var data = originData is null
                    ? string.Empty
                    : placeholderMap?.Aggregate(originData, (result, pair) => result.Replace(pair.Key, pair.Value))
                      ?? originData;
                node.Values.Add(new RegistryValueNode
                {
                    Name = item.Attribute("Name")?.Value,
                    Type = (item.Attribute("Type") ?? throw new ArgumentNullException()).Value.ToRegistryValueKind(),
                    Data = data,
                    CanRemove = item.GetCanRemove(node.CanRemove),
                    Override = item.GetOverride(node.Override),
                });
            }
        }

        private static bool GetOverride(this XElement element, bool parentValue) =>
            element.GetInheritableValue("Override", parentValue);

        private static bool GetCanRemove(this XElement element, bool parentValue) =>
            element.GetInheritableValue("Remove", parentValue);

        /// <summary>
        /// A true parent value forces true. Otherwise the attribute is read with bool.Parse, which
        /// accepts only true or false in any case and throws on other text. For example, a false
        /// parent with "True" gives true, while a true parent with "false" still gives true.
        /// </summary>
        private static bool GetInheritableValue(this XElement element, string name, bool parentValue)
        {
            var value = element.Attribute(name)?.Value;
            return parentValue || !string.IsNullOrEmpty(value) && bool.Parse(value);
        }

        /// <summary>
        /// A null key, such as an unknown hive or a subkey that does not exist, ends this branch
        /// without doing anything. The key is disposed when the branch finishes.
        /// </summary>
        private static void RemoveFromRegistry(RegistryKey key, RegistryKeyNode node)
        {
            if (key is null)
            {
                return;
            }

            using (key)
            {
                foreach (var item in node.Children)
                {
                    if (item.CanRemove)
                    {
                        // Deletes the whole subtree, and with false it does not throw when the
                        // subkey is already gone.
                        key.DeleteSubKeyTree(item.Name, false);
                    }
                    else
                    {
                        // OpenSubKey returns null for a missing subkey, and the null check above
                        // then skips that branch.
                        RemoveFromRegistry(key.OpenSubKey(item.Name, true), item);
                    }
                }

                foreach (var item in node.Values)
                {
                    if (item.CanRemove)
                    {
                        if (!item.Override)
                        {
                            // When Override is off, the value is deleted only if its current text
                            // form equals Data. For example, a DWORD of 1 matches Data "1", while
                            // a value that is already missing gives null and is kept.
                            if (key.GetValue(item.Name)?.ToString() != item.Data)
                            {
                                continue;
                            }
                        }

                        key.DeleteValue(item.Name, false);
                    }
                }
            }
        }

        /// <summary>
        /// Each key is written only when Override is set or the key does not exist yet.
        /// CreateSubKey opens an existing key and creates a missing one, and the returned key is
        /// disposed by the recursive call. A value is written only when Override is set or the
        /// value is absent.
        /// </summary>
        private static void AddToRegistry(RegistryKey key, RegistryKeyNode node)
        {
            using (key)
            {
                foreach (var item in node.Children)
                {
                    if (item.Override || key.OpenSubKey(item.Name, true) is null)
                    {
                        AddToRegistry(key.CreateSubKey(item.Name), item);
                    }
                }

                foreach (var item in node.Values)
                {
                    if (item.Override || key.GetValue(item.Name) is null)
                    {
                        // Binary data is written as hex digits and a multi-string as one line per
                        // string; every other kind receives the data as a string.
                        object data = item.Type == RegistryValueKind.Binary
                            ? SoapHexBinary.Parse(item.Data).Value
                            : item.Type == RegistryValueKind.MultiString ? item.Data.Split('\n') : (object)item.Data;
                        key.SetValue(item.Name, data, item.Type);
                    }
                }
            }
        }
    }
}
