using System;
using System.IO;
using Microsoft.Win32;
using Renlenia.RegistryModifier;
using Xunit;

namespace Renlenia.RegistryModifier.Tests
{
    public class ProgramTests : IDisposable
    {
        private readonly string _key = "Software\\RegModTest" + Guid.NewGuid().ToString("N");
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ProgramTests() => Directory.CreateDirectory(_dir);

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(_key, false);
            Directory.Delete(_dir, true);
        }

        private string Spec(string body, string file = "spec.xml")
        {
            var name = _key.Substring("Software\\".Length);
            var path = Path.Combine(_dir, file);
            File.WriteAllText(path,
                $"<Key Name=\"HKCU\"><Key Name=\"Software\"><Key Name=\"{name}\">{body}</Key></Key></Key>");
            return path;
        }

        private RegistryKey Open(string sub = null) =>
            Registry.CurrentUser.OpenSubKey(sub is null ? _key : _key + "\\" + sub);

        [Fact]
        public void AppliesSpecWithPlaceholders()
        {
            var spec = Spec("<Key Name=\"Child\"><Value Name=\"Who\" Type=\"REG_SZ\" Data=\"{{User}}-x\" /></Key>" +
                            "<Value Name=\"Count\" Type=\"REG_DWORD\" Data=\"7\" />" +
                            "<Value Name=\"Bin\" Type=\"REG_BINARY\" Data=\"0102ff\" />" +
                            "<Value Name=\"Lines\" Type=\"REG_MULTI_SZ\" Data=\"a&#10;{{User}}\" />");
            Program.Main(new[] { "--file-path=\"" + spec + "\"", "--placeholder=\"{{User}}:alice\"" });

            using (var key = Open())
            {
                Assert.Equal(7, key.GetValue("Count"));
                Assert.Equal(new byte[] { 1, 2, 0xff }, key.GetValue("Bin"));
                Assert.Equal(new[] { "a", "alice" }, key.GetValue("Lines"));
            }
            using (var child = Open("Child"))
            {
                Assert.Equal("alice-x", child.GetValue("Who"));
            }
        }

        [Fact]
        public void RemovesSpecWithInheritedRemove()
        {
            var spec = Spec("<Key Name=\"Gone\" Remove=\"true\"><Value Name=\"A\" Type=\"REG_SZ\" Data=\"1\" /></Key>" +
                            "<Key Name=\"Kept\"><Value Name=\"B\" Type=\"REG_SZ\" Data=\"2\" /></Key>");
            Program.Main(new[] { "--file-path=" + spec });
            Assert.NotNull(Open("Gone"));

            Program.Main(new[] { "--file-path=" + spec, "--remove" });

            Assert.Null(Open("Gone"));
            using (var kept = Open("Kept"))
            {
                Assert.Equal("2", kept.GetValue("B"));
            }
        }

        [Fact]
        public void RemovalWithoutOverrideKeepsValuesChangedSinceInstall()
        {
            var root = new RegistryKeyNode { Name = "HKCU" };
            var node = root;
            foreach (var part in _key.Split('\\'))
            {
                var child = new RegistryKeyNode { Name = part, Parent = node };
                node.Children.Add(child);
                node = child;
            }
            node.Values.Add(new RegistryValueNode { Name = "Same", Type = RegistryValueKind.String, Data = "s", CanRemove = true, Override = false });
            node.Values.Add(new RegistryValueNode { Name = "Changed", Type = RegistryValueKind.String, Data = "c", CanRemove = true, Override = false });
            root.AddToRegistry();
            using (var key = Registry.CurrentUser.OpenSubKey(_key, true))
            {
                key.SetValue("Changed", "edited by user");
            }

            root.RemoveFromRegistry();

            using (var key = Open())
            {
                Assert.Null(key.GetValue("Same"));
                Assert.Equal("edited by user", key.GetValue("Changed"));
            }
        }

        [Fact]
        public void MaxVersionPicksHighestFolderOnAbsolutePath()
        {
            foreach (var v in new[] { "App-1.9.0", "App-1.10.2", "App-x" })
            {
                Directory.CreateDirectory(Path.Combine(_dir, v));
            }
            Spec("<Value Name=\"V\" Type=\"REG_SZ\" Data=\"max\" />", Path.Combine("App-1.10.2", "spec.xml"));
            var wanted = Path.Combine(_dir, "App-{{MaxVersion}}", "spec.xml");

            Program.Main(new[] { "--file-path=" + wanted });

            using (var key = Open())
            {
                Assert.Equal("max", key?.GetValue("V"));
            }
        }

        [Fact]
        public void BadArgumentAppliesNothing()
        {
            var spec = Spec("<Value Name=\"V\" Type=\"REG_SZ\" Data=\"x\" />");

            Program.Main(new[] { "--file-path=" + spec, "stray" });

            Assert.Null(Open());
        }
    }
}
