/*
 * Holds a read-only subset of an object row: directory path, file name, folder flag, modification
 * time and size, all fixed by the constructor. It can also join the directory and name into one
 * full path.
 */
using System;

namespace Renlenia.Common {
  public class NsObjectLite {
    /// <summary>
    /// The columns that RenleniaObjectDAO reads into this class, in its order.
    /// </summary>
    public static readonly string FIELDS = string.Join(", ", new[] {
      DAO.RenleniaObjectDAO.FIELD_DIR_PATH, DAO.RenleniaObjectDAO.FIELD_FILE_NAME, DAO.RenleniaObjectDAO.FIELD_DIR,
      DAO.RenleniaObjectDAO.FIELD_MTIME, DAO.RenleniaObjectDAO.FIELD_SIZE, DAO.RenleniaObjectDAO.FIELD_LOCALEXATTR });

    private readonly string dirPath;
    private readonly string fileName;
    private readonly bool isDir;
    private readonly long mtime;
    private readonly long size;

    public NsObjectLite(string dirPath,
      string fileName,
      bool isDir,
      long mtime,
      long size) {
      this.dirPath = dirPath;
      this.fileName = fileName;
      this.isDir = isDir;
      this.mtime = mtime;
      this.size = size;
    }

    public string DirPath {
      get { return this.dirPath; }
    }

    public string FileName {
      get { return this.fileName; }
    }

    public bool IsDir {
      get { return this.isDir; }
    }

    public long Mtime {
      get { return this.mtime; }
    }

    public long Size {
      get { return this.size; }
    }

    /// <summary>
    /// Adds a slash between directory and name except at the root, so "/" with "a.txt" gives
    /// "/a.txt" and "/docs" with "a.txt" gives "/docs/a.txt", never "//a.txt". A null DirPath
    /// throws on the Equals call.
    /// </summary>
    public string NsPath {
      get {
        if (DirPath.Equals("/", StringComparison.InvariantCultureIgnoreCase)) {
          return DirPath + FileName;
        } else {
          return DirPath + '/' + FileName;
        }
      }
    }
  }
}
