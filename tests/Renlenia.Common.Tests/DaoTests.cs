using System;
using System.Data.SQLite;
using System.Linq;
using Renlenia.Common;
using Renlenia.Common.DAO;
using Xunit;

namespace Renlenia.Common.Tests
{
    /// <summary>
    /// Tests in one xunit collection run one at a time, which these need since they share
    /// RenleniaDb.Instance.
    /// </summary>
    [Collection("db")]
    public class DaoTests
    {
        public DaoTests()
        {
            TestDb.Init();
        }

        [Fact]
        public void OverwriteDatabaseCreatesTheSharedTablesAndSchemaVersions()
        {
            Assert.True(RenleniaObjectDAO.IsTableExist(Property.DB_PROPERTY_KEY));
            Assert.True(RenleniaObjectDAO.IsTableExist("locked_files"));
            Assert.True(RenleniaObjectDAO.IsTableExist("sync_errors"));
            // A freshly made database is already at the current schema.
            Assert.False(RenleniaObjectDAO.ShouldUpgradeSchema());
            Assert.False(LockedFileDAO.ShouldUpgradeSchema());
        }

        [Fact]
        public void InitSandboxIsReadBackWithItsPermissions()
        {
            var sandbox = TestDb.NewSandbox();

            Assert.Contains(sandbox, NSSandboxDAO.ReadAllSandboxes());
            Assert.True(RenleniaObjectDAO.IsTableExist(NSSandboxDAO.GetObjectTableName(sandbox)));
            var perms = NSSandboxDAO.GetPathPerms(sandbox);
            Assert.Equal("/", perms.Single().Path);
            // A new sandbox gets a single root entry "/" with read and write.
            Assert.Equal(SandboxACL.Caps.Read | SandboxACL.Caps.Write, perms.Single().Caps);
        }

        [Fact]
        public void InitSandboxRefusesAFolderInsideAnother()
        {
            var sandbox = TestDb.NewSandbox();
            // A folder nested inside an existing sandbox's folder.
            var inner = new NSSandbox(sandbox.ID + 500000, 1, System.IO.Path.Combine(sandbox.LocalAbsPath, "inner"));

            // The refusal surfaces as SQLiteException wrapping FatalException, and no sandbox row
            // is left behind.
            var e = Assert.Throws<SQLiteException>(() => NSSandboxDAO.InitSandbox(inner,
                NSSandboxDAO.GetPathPerms(sandbox)));
            Assert.IsType<FatalException>(e.InnerException);
            Assert.DoesNotContain(inner, NSSandboxDAO.ReadAllSandboxes());
        }

        [Fact]
        public void PropertiesAreSavedReadWithDefaultsAndDeleted()
        {
            var table = NSSandboxDAO.GetConfigTableName(TestDb.NewSandbox());

            // Saving "count" twice overwrites it, so 43 is read back.
            PropertyDAO.Save(RenleniaDb.Instance, table, "count", 42);
            PropertyDAO.Save(RenleniaDb.Instance, table, "flag", "0");
            PropertyDAO.Save(RenleniaDb.Instance, table, "count", 43);

            Assert.Equal(43, PropertyDAO.GetInt(RenleniaDb.Instance, table, "count", -1));
            // The stored "0" reads as false, overriding the default true.
            Assert.False(PropertyDAO.GetBool(RenleniaDb.Instance, table, "flag", true));
            Assert.Equal("none", PropertyDAO.GetString(RenleniaDb.Instance, table, "absent", "none"));
            // Get gives null for an absent key, while the typed getters give the default.
            Assert.Null(PropertyDAO.Get(RenleniaDb.Instance, table, "absent"));

            PropertyDAO.Delete(RenleniaDb.Instance, table, "count");
            Assert.Equal(-1, PropertyDAO.GetInt(RenleniaDb.Instance, table, "count", -1));
        }

        [Fact]
        public void ObjectIsInsertedFoundListedAndDeletedRecursively()
        {
            var sandbox = TestDb.NewSandbox();
            var dir = RenleniaPath.FromRenleniaPath(sandbox, "/docs");
            var file = RenleniaPath.FromRenleniaPath(sandbox, "/docs/a.txt");
            var other = RenleniaPath.FromRenleniaPath(sandbox, "/docs2");
            RenleniaObjectDAO.Insert(RenleniaObject.Builder.DirectoryBuilder(dir, 1).Build());
            // The local extra attribute carries the server size 6, apart from the local size 5.
            RenleniaObjectDAO.Insert(RenleniaObject.Builder.FileBuilder(file, 10, 20, 5, 2, "aGFzaA==")
                .LocalExAttr(new LocalNSExAttribute(6, "c2VydmVy")).Build());
            RenleniaObjectDAO.Insert(RenleniaObject.Builder.DirectoryBuilder(other, 1).Build());

            var found = RenleniaObjectDAO.GetObject(file);
            Assert.Equal(5, found.Size);
            Assert.Equal("aGFzaA==", found.SHA256HashBase64);
            Assert.Equal(6, found.ServerSize);
            Assert.Equal(new[] { file }, RenleniaObjectDAO.GetSubRenleniaObjects(dir).Select(o => o.NsPath));
            // From the root the listing holds all three rows, nested ones included.
            Assert.Equal(3, RenleniaObjectDAO.GetSubRenleniaObjects(RenleniaPath.GetRoot(sandbox)).Count);

            // /docs2 shares the "/docs" text prefix but survives, so matching stops at the path
            // separator.
            RenleniaObjectDAO.DeleteRecursively(dir, (p, isDir) => true);

            Assert.Null(RenleniaObjectDAO.GetObject(file));
            Assert.Null(RenleniaObjectDAO.GetObject(dir));
            Assert.NotNull(RenleniaObjectDAO.GetObject(other));
        }

        [Fact]
        public void FolderWithAnUnderscoreListsAndDeletesOnlyItsOwnRows()
        {
            var sandbox = TestDb.NewSandbox();
            var dir = RenleniaPath.FromRenleniaPath(sandbox, "/my_docs");
            var file = RenleniaPath.FromRenleniaPath(sandbox, "/my_docs/a.txt");
            // "/myXdocs" would match "/my_docs" if "_" were a one-character wildcard, and
            // "/MY_DOCS" differs only in case; neither may be listed or deleted.
            var others = new[] { "/myXdocs/sub/b.txt", "/MY_DOCS/sub/c.txt" }
                .Select(p => RenleniaPath.FromRenleniaPath(sandbox, p)).ToList();
            foreach (var path in others.Append(file))
                RenleniaObjectDAO.Insert(RenleniaObject.Builder.FileBuilder(path, 10, 20, 5, 2, "aGFzaA==").Build());

            Assert.Equal(new[] { file }, RenleniaObjectDAO.GetSubRenleniaObjects(dir).Select(o => o.NsPath));
            // The overload with 10, 0 must filter the same way.
            Assert.Equal(new[] { file }, RenleniaObjectDAO.GetSubRenleniaObjects(dir, 10, 0).Select(o => o.NsPath));

            RenleniaObjectDAO.DeleteRecursively(dir, (p, isDir) => true);

            Assert.Null(RenleniaObjectDAO.GetObject(file));
            Assert.All(others, p => Assert.NotNull(RenleniaObjectDAO.GetObject(p)));
        }

        [Fact]
        public void LockedFileIsAddedKeptAgainstALaterLockAndRemoved()
        {
            var sandbox = TestDb.NewSandbox();
            var path = RenleniaPath.FromRenleniaPath(sandbox, "/a.doc");
            var first = new LockInfo("ann", "Ann", 100, "pc1", 1);

            LockedFileDAO.AddFile(path, first);
            // A later lock on the same path does not replace the first.
            LockedFileDAO.AddFile(path, new LockInfo("bob", "Bob", 200, "pc2", 2));

            Assert.Equal(first, LockedFileDAO.GetFile(path));
            // Keys are paths relative to the sandbox.
            Assert.Equal(new[] { "/a.doc" }, LockedFileDAO.GetAllFile(sandbox).Keys);
            LockedFileDAO.RemoveFile(path);
            Assert.Null(LockedFileDAO.GetFile(path));
        }

        [Fact]
        public void ConfigTableWithoutFolderRecordIsReportedAsMissingProperty()
        {
            var sandbox = TestDb.NewSandbox();
            var table = NSSandboxDAO.GetConfigTableName(sandbox);
            // ReadAllSandboxes throws while this sandbox lacks its folder record, so the finally
            // removes it before later tests share the database.
            try
            {
                PropertyDAO.Delete(RenleniaDb.Instance, table, RenleniaProperty.JSON_KEY_NSSANDBOX);

                Assert.Throws<PropertyNotSetException>(() => NSSandboxDAO.ReadAllSandboxes());
            }
            finally
            {
                NSSandboxDAO.RemoveSandbox(sandbox);
            }
        }

        [Fact]
        public void WriteSubmittedFromTheWriteThreadIsRefusedAndRollsBack()
        {
            var table = NSSandboxDAO.GetConfigTableName(TestDb.NewSandbox());

            // The Save inside the callback is refused, and the whole command rolls back, so
            // neither key is stored.
            var e = Assert.Throws<SQLiteException>(() => RenleniaDb.Instance.ExecuteSQLNonQuery<object>(cmd =>
            {
                PropertyDAO.SaveOp(table, "outer", "1")(cmd);
                PropertyDAO.Save(RenleniaDb.Instance, table, "inner", "2");
                return null;
            }));

            Assert.NotNull(e.InnerException);
            Assert.Null(PropertyDAO.Get(RenleniaDb.Instance, table, "outer"));
            Assert.Null(PropertyDAO.Get(RenleniaDb.Instance, table, "inner"));
        }
    }
}
