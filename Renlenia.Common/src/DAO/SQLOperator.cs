/*
 * Serializes non-query work on one SQLite database file through a dedicated background thread.
 * Each operation is wrapped in a closure and queued, then run on that thread against a connection
 * that lives only there, and its outcome is handed back to the blocked caller through a
 * SqlSession. Reads skip the queue and run on the caller's thread over a fresh unpooled
 * connection. A timer periodically checks integrity and, if the check passes, queues an online
 * backup that copies the database page by page into a temporary file and then moves it over the
 * backup file. When either path reports a corrupt database, an existing backup is copied back over
 * the database file through the same queue before the error is rethrown.
 */
using log4net;
using SyvoNor.DataStructure;
using SyvoNor.Utils;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Renlenia.Common.DAO
{
    /// <summary>
    /// 对数据库文件执行操作的基类.
    /// </summary>
    public abstract class SQLOperator
    {
        
        public sealed class JournalMode
        {
            public const string SQL_KEY = "journal_mode";
            private readonly string _journalMode;

            private JournalMode(string config)
            {
                _journalMode = config;
            }

            public static readonly JournalMode Delete = new JournalMode("DELETE");
            public static readonly JournalMode Truncate = new JournalMode("TRUNCATE");
            public static readonly JournalMode Persist = new JournalMode("PERSIST");
            public static readonly JournalMode Memory = new JournalMode("MEMORY");
            public static readonly JournalMode Wal = new JournalMode("WAL");
            public static readonly JournalMode Off = new JournalMode("OFF");

            public override string ToString()
            {
                return _journalMode;
            }
        }

        public sealed class SynchronousMode
        {
            public const string SQL_KEY = "synchronous";
            private readonly string _synchronousMode;

            private SynchronousMode(string config)
            {
                _synchronousMode = config;
            }

            public static readonly SynchronousMode Off = new SynchronousMode("OFF");
            public static readonly SynchronousMode Normal = new SynchronousMode("NORMAL");
            public static readonly SynchronousMode Full = new SynchronousMode("FULL");

            public override string ToString()
            {
                return _synchronousMode;
            }
        }

        /// <summary>
        /// Invoked on every access to the path properties, so the path is read again each time
        /// rather than fixed at construction.
        /// </summary>
        public delegate String GetDatabaseFilePathMethod();
        /// <summary>
        /// Unit of work run on the task thread; the ones built in this class catch their own
        /// exceptions and report them through a SqlSession.
        /// </summary>
        public delegate void Runnable();
        /// <summary>
        /// Receives a command already bound to an open connection; in transactional mode it runs
        /// inside a transaction that commits when it returns normally, and its return value becomes
        /// the caller's result.
        /// </summary>
        public delegate T SqlOperation<T>(SQLiteCommand cmd);

        public const string PARAM_ESCAPE = "@escape";
        public const string ESCAPE_VALUE = "|";
        public const string WILDCARD_ZERO_OR_MORE = "%";
        public const string WILDCARD_ONE = "_";
        public const string ESCAPE_REPLACE_WILDCARD_ZERO_OR_MORE = "|%";
        public const string ESCAPE_REPLACE_WILDCARD_ONE = "|_";
        public const string ESCAPE_REPLACE_ESCAPE_VALUE = "||";

        private readonly static ILog _log = LogManager.GetLogger(typeof(SQLOperator));
        private readonly GetDatabaseFilePathMethod _databaseMethod;
        /// <summary>
        /// First backup runs two hours after construction, then every three hours, on a thread-pool
        /// timer thread.
        /// </summary>
        private readonly TimeSpan _backupRate = TimeSpan.FromHours(3);
        private readonly TimeSpan _backupStartDelay = TimeSpan.FromHours(2);

        private const int CONNECTION_TIME_OUT = 3;

        /// <summary>
        /// Prefix for the temporary copy written during a backup; see DatabaseBackup.TmpFilePath.
        /// </summary>
        private const string BACKUP_TMP_FILE_PREFIX = "db_backup_tmp_";

        private String _DatabaseFilePath
        {
            get { return _databaseMethod(); }
        }

        /// <summary>
        /// Pooled string, used only for the long-lived connection on the task thread.
        /// </summary>
        private String _DatabaseConnectionString
        {
            get
            {
                return string.Format("Data Source={0};pooling=true;Time Out = {1}", _DatabaseFilePath, CONNECTION_TIME_OUT);
            }
        }

        /// <summary>
        /// Unpooled string for short-lived connections opened on other threads, for integrity
        /// checks and reads, each disposed right after use.
        /// </summary>
        private String _DatabaseConnectionStringWithoutPooling
        {
            get
            {
                return string.Format("Data Source={0};pooling=false;Time Out = {1}", _DatabaseFilePath, CONNECTION_TIME_OUT);
            }
        }

        private readonly Thread taskThread;
        private readonly SynchronousMode sync;
        private readonly JournalMode journalMode;
        [ThreadStatic]
        private static SQLiteConnection dbConnection;
        /// <summary>
        /// Holding the Timer in a field keeps it reachable; an unreferenced System.Threading.Timer
        /// can be collected and stop firing.
        /// </summary>
        private readonly Timer backupTimer;

        /// <summary>
        /// Implemented by subclasses; OverwriteDatabase calls it right after the file has been
        /// recreated, so it runs against an empty database.
        /// </summary>
        protected abstract void CreateTable();

        #region 构造与析构
        /// <summary>
        /// Order matters: the path check calls the delegate, so it follows the null check, and the
        /// backup timer is created only after the thread that will run its backup task has started.
        /// blockingQueue is a field initializer, so it already exists when TaskLoop starts
        /// dequeuing.
        /// </summary>
        protected SQLOperator(GetDatabaseFilePathMethod method, SynchronousMode synchronousMode, JournalMode journalMode)
        {
            sync = synchronousMode;
            this.journalMode = journalMode;
            _databaseMethod = method;
            Preconditions.CheckNotNull(method, "获取数据库文件路径的方法不能为 null");
            Preconditions.CheckState(taskThread == null, "数据库任务线程已经存在");
            Preconditions.CheckState(!String.IsNullOrEmpty(_DatabaseFilePath), "数据库文件路径不能为空");
            // Background, so it does not keep the process alive; named after the file, for example
            // "SQLOperator Thread for x.db".
            taskThread = new Thread(TaskLoop)
            {
                IsBackground = true,
                Priority = ThreadPriority.AboveNormal,
                Name = "SQLOperator Thread for " + Path.GetFileName(_DatabaseFilePath) + ""
            };
            taskThread.Start();

            if (_log.IsDebugEnabled)
            {
                _log.Debug("数据库正在打开");
            }
            backupTimer = SetupBackupService();
        }
        #endregion

        /// <summary>
        /// 顺序执行队列中的任务
        /// </summary>
        protected void TaskLoop()
        {
            // Runs one task at a time in queue order, which is what serializes every queued
            // operation against the single task-thread connection.
            while (true)
            {
                Runnable task = null;
                try
                {
                    // Waits for the next task; only a ThreadAbortException raised here ends the
                    // loop.
                    task = blockingQueue.Dequeue() as Runnable;
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                try
                {
                    // Tasks built in this class report their own failures through a SqlSession, so
                    // the catch below only logs whatever still escapes and keeps the loop alive
                    // for the next task.
                    task.Invoke();
                }
                catch (Exception e)
                {
                    _log.Error("数据库任务执行失败", e);
                }
            }
            // Disposes the task thread's connection once the loop has ended.
            ReleaseConnection();
        }

        private void SubmitTaskToQueue(Runnable task, bool directExecute = false)
        {
            // A task submitted from the task thread and then awaited there would deadlock, because
            // the thread would wait on a task that only it can run. directExecute skips this check
            // for a caller that does not wait; no caller passes it now.
            Preconditions.CheckState(
                directExecute || Thread.CurrentThread.ManagedThreadId != taskThread.ManagedThreadId,
                "不能在数据库任务线程中提交任务");
            // The task runs after every task queued before it.
            blockingQueue.Enqueue(task);
        }

        private Timer SetupBackupService()
        {
            // Deletes a temp file left by an unfinished backup, since BackupStep refuses to start
            // while one exists.
            DatabaseBackup backup = new DatabaseBackup(this, BackupFilePath);
            backup.DeleteBackupTmpFile();
            return new Timer(
                callback: PerformBackup,
                state: null,
                dueTime: _backupStartDelay,
                period: _backupRate);
        }

        private string BackupFilePath
        {
            // The backup keeps the database file's name inside the shared backup directory: x.db
            // maps to x.db in that directory.
            get { return Path.Combine(DirectoryUtils.RENLENIA_BACKUP_DB_DIR, Path.GetFileName(_DatabaseFilePath)); }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; state is unused.
        /// </summary>
        private void PerformBackup(object state)
        {
            BackupDatabase();
        }

        /// <summary>
        /// 数据库完整时执行备份
        /// </summary>
        private void BackupDatabase()
        {
            try
            {
                // Checked over its own connection before queuing, so a file that fails the check
                // is not copied over the last backup.
                if (CheckDbIntegrity())
                {
                    // Runs on the task thread without a transaction, so the copy reads through the
                    // same connection the queued writes use and none can interleave. Any task
                    // failure arrives wrapped in a SQLiteException by SqlSession, including the
                    // FatalException thrown by BackupStep, and is rethrown here as a
                    // FatalException.
                    ExecuteSQLNonQuery<Object>(BackupOperation, true);
                }
                else
                {
                    _log.Warn(Path.GetFileName(_DatabaseFilePath) + " 完整性检测未通过, 跳过备份");
                }
            }
            catch (SQLiteException e)
            {
                throw new FatalException("数据库备份失败", e);
            }
        }

        private Object BackupOperation(SQLiteCommand cmd)
        {
            // A fresh instance per run, so it starts with no temp path or backup connection and
            // BackupStep derives both.
            DatabaseBackup backup = new DatabaseBackup(this, BackupFilePath);
            backup.Backup(cmd.Connection);
            return null;
        }

        /// <summary>
        /// 用备份文件复原数据库
        /// </summary>
        private bool RestoreDatabaseFrom(string backupDbFilePath)
        {
            Preconditions.CheckNotNull(backupDbFilePath);
            // A missing backup returns false without queuing anything.
            if (!Pri.LongPath.File.Exists(backupDbFilePath))
            {
                return false;
            }

            // Queues a copy of the backup over the database file and waits for it; true once the
            // copy has finished.
            return SubmitDataBaseCreationTask(backupDbFilePath);
        }

        public bool CheckDbIntegrity()
        {
            try
            {
                // Unpooled connection opened on the caller's thread, so the check does not wait
                // behind the task queue.
                using (var conn = new SQLiteConnection(_DatabaseConnectionStringWithoutPooling))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA integrity_check";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                var response = reader.GetString(0);
                                _log.Info($"{Path.GetFileName(_DatabaseFilePath)}完整性检测结果:{response}");
                                return response.Equals("ok", StringComparison.OrdinalIgnoreCase);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Warn("Error while checking db integrity", e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 清理本对象代表的SQLite数据库所持有的连接资源
        /// <p>强烈不建议在SqlSession外调用本方法</p>
        /// </summary>
        private void ReleaseConnection()
        {
            // Acts on the calling thread's connection only; every call here comes from a queued
            // task or from TaskLoop, all running on the task thread, where that connection lives.
            dbConnection?.Dispose();
            dbConnection = null;
        }

        /// <summary>
        /// 删除数据库文件
        /// </summary>
        public void DeleteDatabase()
        {
            //Just submit task to queue
            SqlSession<Object> session = new SqlSession<Object>();
            SubmitTaskToQueue(() =>
            {
                try
                {
                    // The connection is disposed before the file is deleted; the next queued
                    // operation opens a new one.
                    ReleaseConnection();
                    if (Pri.LongPath.File.Exists(_DatabaseFilePath))
                    {
                        Pri.LongPath.File.Delete(_DatabaseFilePath);
                    }
                    session.SetResult(null);
                }
                catch (Exception e)
                {
                    session.SetException(e);
                }
            });
            // Blocks until the task thread has run the deletion; a failure is rethrown wrapped in
            // a SQLiteException.
            session.AwaitResult();
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void Close()
        {
            SqlSession<Object> session = new SqlSession<object>();
            // Only disposes the connection; the task thread keeps running, and a later operation
            // reopens the connection.
            SubmitTaskToQueue(() =>
            {
                try
                {
                    ReleaseConnection();
                    session.SetResult(null);
                }
                catch (Exception e)
                {
                    session.SetException(e);
                }
            });
            session.AwaitResult();
        }

        /// <summary>
        /// Hand-off between callers and the task thread. As a field initializer it is assigned
        /// before the constructor body starts TaskLoop, even though it is declared down here.
        /// </summary>
        private readonly BlockingQueue blockingQueue = new BlockingQueue(4096);

        /// <summary>
        /// 执行非查询性质的sql会话
        /// </summary>
        /// <typeparam name="T">期望返回的类型</typeparam>
        /// <param name="operation">sql操作的具体实现</param>
        /// <param name="autoCommit">是否自动提交</param>
        /// <param name="directExecute">是否允许在数据库任务线程中提交</param>
        private SqlSession<T> _ExecuteSQLNonQuery<T>(SqlOperation<T> operation, bool autoCommit, bool directExecute)
        {
            Preconditions.CheckArgument(operation != null, "执行的操作不能为 null");
            var session = new SqlSession<T>();
            SubmitTaskToQueue(() =>
            {
                try
                {
                    if (dbConnection == null)
                    {
                        var conn = new SQLiteConnection(_DatabaseConnectionString);
                        conn.Open();
                        dbConnection = conn;
                        if (sync != null)
                        {
                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = string.Format("PRAGMA {0}={1}", SynchronousMode.SQL_KEY, sync);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        if (journalMode != null)
                        {
                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = string.Format("PRAGMA {0}={1}", JournalMode.SQL_KEY, journalMode);
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    using (var cmd = dbConnection.CreateCommand())
                    {
                        T result;
                        // With autoCommit the operation runs without an explicit transaction, so
                        // each statement it executes commits on its own.
                        if (autoCommit)
                        {
                            result = operation.Invoke(cmd);
                        }
                        else
                        {
                            // Commits only when the operation returned; an exception rolls back in
                            // the finally and then reaches the catch below, which hands it to the
                            // session.
                            using (var tran = dbConnection.BeginTransaction())
                            {
                                var success = false;
                                try
                                {
                                    result = operation.Invoke(cmd);
                                    success = true;
                                }
                                finally
                                {
                                    if (success)
                                    {
                                        tran.Commit();
                                    }
                                    else
                                    {
                                        tran.Rollback();
                                    }
                                }
                            }
                        }
                        session.SetResult(result);
                    }
                }
                catch (Exception e)
                {
                    session.SetException(e);
                }
            }, directExecute);
            // Returned before the task has run; the caller must call AwaitResult to get the value
            // or the wrapped exception.
            return session;
        }

        /// <summary>
        /// 执行待返回值的sql会话
        /// </summary>
        /// <returns>返回执行结果, 一般为查询结果</returns>
        /// <typeparam name="T">期望的返回值类型</typeparam>
        /// <param name="operation">待执行的操作</param>
        public T ExecuteSQLNonQuery<T>(SqlOperation<T> operation, bool autoCommit)
        {
            try
            {
                // Blocks the caller until the task thread has run the operation.
                return _ExecuteSQLNonQuery(operation, autoCommit, false).AwaitResult();
            }
            catch (SQLiteException e)
            {
                // SqlSession wraps every task failure in a new SQLiteException, so the provider's
                // own error, and its code, is in InnerException.
                SQLiteException inner = e.InnerException as SQLiteException;
                if (inner != null && inner.ErrorCode == SQLITE_CORRUPT)
                {
                    // Runs on the caller's thread, so its restore task can be queued. The original
                    // error is still rethrown and the operation is not retried.
                    LogDbReCreatedAndBackupBackDbFile();
                }
                // Not recoverable.
                throw;
            }
        }

        /// <summary>
        /// Runs the operation inside one transaction.
        /// </summary>
        public T ExecuteSQLNonQuery<T>(SqlOperation<T> operation)
        {
            return ExecuteSQLNonQuery(operation, false);
        }

        /// <summary>
        /// The form for an inline operation that returns nothing but null.
        /// </summary>
        public object ExecuteSQLNonQuery(SqlOperation<object> operation, bool autoCommit)
        {
            return ExecuteSQLNonQuery<object>(operation, autoCommit);
        }

        /// <summary>
        /// Runs a read without a transaction.
        /// </summary>
        public T ExecuteSQLReader<T>(SqlOperation<T> operation)
        {
            // Defaults to autoCommit true, the reverse of the one-argument ExecuteSQLNonQuery.
            return ExecuteSQLReader(operation, true);
        }

        private void LogDbReCreatedAndBackupBackDbFile()
        {
            string dbFileName = Path.GetFileName(_DatabaseFilePath);
            // Same path as BackupFilePath.
            string backupDbFilePath = Path.Combine(DirectoryUtils.RENLENIA_BACKUP_DB_DIR, dbFileName);
            _log.Warn($"{dbFileName} 文件损坏正在重建");
            if (Pri.LongPath.File.Exists(backupDbFilePath))
            {
                // True once the backup has been copied over the database file on the task thread.
                bool backupHasSetBack = RestoreDatabaseFrom(backupDbFilePath);
                if (backupHasSetBack)
                {
                    _log.Info($"{dbFileName} 文件备份已被复原.");
                }
            }
            else
            {
                _log.Info($"{dbFileName} 文件备份不存在");
            }
        }

        /// <summary>
        /// 执行待返回值的sql会话
        /// </summary>
        /// <returns>返回执行结果, 一般为查询结果</returns>
        /// <typeparam name="T">期望的返回值类型</typeparam>
        /// <param name="operation">待执行的操作</param>
        public T ExecuteSQLReader<T>(SqlOperation<T> operation, bool autoCommit)
        {
            Preconditions.CheckArgument(operation != null, "执行的操作不能为 null");
            // Do not use pool connection while executing reader command.
            try
            {
                using (var conn = new SQLiteConnection(_DatabaseConnectionStringWithoutPooling))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        if (autoCommit)
                        {
                            return operation.Invoke(cmd);
                        }
                        else
                        {
                            // ReadCommitted in transactional mode; commits on normal return, rolls
                            // back if the operation throws.
                            using (var tran = conn.BeginTransaction(IsolationLevel.ReadCommitted))
                            {
                                var success = false;
                                try
                                {
                                    var result = operation.Invoke(cmd);
                                    success = true;
                                    return result;
                                }
                                finally
                                {
                                    if (success)
                                    {
                                        tran.Commit();
                                    }
                                    else
                                    {
                                        tran.Rollback();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SQLiteException e)
            {
                // Here the provider's exception arrives directly, so its own ErrorCode is checked.
                if (e.ErrorCode == SQLITE_CORRUPT)
                {
                    LogDbReCreatedAndBackupBackDbFile();
                }
                // Not recoverable.
                throw;
            }
        }

        public int GetDBPageSize()
        {
            return ExecuteSQLReader((cmd) =>
                 {
                     cmd.CommandText = "PRAGMA page_size";
                     using (var reader = cmd.ExecuteReader())
                     {
                         if (reader.Read())
                         {
                             return reader.GetInt32(0);
                         }
                         throw new ApplicationException("Can not get db page size");
                     }
                 },
                 autoCommit: true);
        }

        public int GetDBPageCount()
        {
            var pageCount = 0;
            // The value leaves through the captured local; no row leaves it at 0.
            ExecuteSQLReader<Object>(cmd =>
            {
                cmd.CommandText = "PRAGMA page_count";
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        pageCount = reader.GetInt32(0);
                    }
                }
                return null;
            },
            autoCommit: true);
            return pageCount;
        }

        public int GetDBFreelistCount()
        {
            var freelistCount = 0;
            // As above, no row leaves the count at 0.
            ExecuteSQLReader<Object>(cmd =>
            {
                cmd.CommandText = "PRAGMA freelist_count";
                var reader = cmd.ExecuteReader();
                try
                {
                    if (reader.Read())
                    {
                        freelistCount = reader.GetInt32(0);
                    }
                }
                finally
                {
                    reader?.Dispose();
                }
                return null;
            },
            autoCommit: true);
            return freelistCount;
        }

        /// <summary>
        /// 10485760 bytes is 10 × 1024 × 1024, that is 10 MiB.
        /// </summary>
        const long DB_VACUUM_THRESHOLD_BYTES = 10485760L;

        /// <summary>
        /// True only when the file is at least 10 MiB and the free space, page size times freelist
        /// count, is also at least 10 MiB. With 4096-byte pages that needs 2560 free pages (4096 ×
        /// 2560 = 10,485,760); 2559 gives 10,481,664 and false. Files below the threshold skip both
        /// queries.
        /// </summary>
        public bool ShouldVacuum()
        {
            var fileInfo = new Pri.LongPath.FileInfo(_DatabaseFilePath);
            // If the file is large enough.,
            if (fileInfo.Length >= DB_VACUUM_THRESHOLD_BYTES)
            {
                var dbPageSize = GetDBPageSize();
                var freeListCount = GetDBFreelistCount();
                // and there some many space that could be reclaimed.
                if (dbPageSize * freeListCount >= DB_VACUUM_THRESHOLD_BYTES)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(string.Format("数据库文件允许备份 : {0} - {1}", freeListCount, dbPageSize));
                    }
                    return true;
                }
            }
            return false;
        }

        public void VacuumDBFile()
        {
            // Run with autoCommit true because SQLite refuses VACUUM inside a transaction; going
            // through the queue keeps it from overlapping queued writes.
            ExecuteSQLNonQuery<Object>(cmd =>
               {
                   cmd.CommandText = "vacuum";
                   var row = cmd.ExecuteNonQuery();
                   return null;
               },
               true);
        }

        // Const
        private const int SQLITE_CORRUPT = 11;
        /// <summary>
        /// Pages copied per backup step.
        /// </summary>
        private const int BACKUP_SQL_DB_PAGE_COUNT = 256;
        /// <summary>
        /// 强制覆盖现有数据库
        /// </summary>
        public virtual void OverwriteDatabase()
        {
            // Waits for the file to be recreated before CreateTable runs, so the tables are built
            // in the new empty database.
            SubmitDataBaseCreationTask();
            CreateTable();
        }

        private void SubmitDataBaseCreationTask()
        {
            // Result ignored; a failure surfaces as the exception thrown by AwaitResult.
            bool created = SubmitDataBaseCreationTask(null);
        }

        /// <summary>
        /// 重新创建数据库文件. 指定了源文件时复制源文件作为数据库文件.
        /// </summary>
        private bool SubmitDataBaseCreationTask(string sourceDbFilePath)
        {
            SqlSession<bool> session = new SqlSession<bool>();
            this.SubmitTaskToQueue(() =>
            {
                try
                {
                    // The connection is released first so it no longer holds the file that is
                    // about to be replaced.
                    ReleaseConnection();
                    DirectoryUtils.PrepareEnvironmentForCreatingFile(_DatabaseFilePath);
                    if (sourceDbFilePath == null)
                    {
                        // A null source replaces the existing file with a new empty one.
                        SQLiteConnection.CreateFile(_DatabaseFilePath);
                        _log.Info("创建数据库文件: " + _DatabaseFilePath);
                    }
                    else
                    {
                        _log.Info("从文件复制数据库: " + sourceDbFilePath);
                        // Overwrite is allowed, so the backup replaces the damaged file.
                        Pri.LongPath.File.Copy(sourceDbFilePath, _DatabaseFilePath, true);

                        string parentPath = System.IO.Path.GetDirectoryName(_DatabaseFilePath);
                        string originalFileName = System.IO.Path.GetFileName(_DatabaseFilePath);
                        // Stale -wal and -shm files beside a copied-in database could otherwise be
                        // replayed over it.
                        string tempDbWalPath = System.IO.Path.Combine(parentPath, originalFileName + "-wal");
                        string tempDbShmPath = System.IO.Path.Combine(parentPath, originalFileName + "-shm");

                        IOUtils.DeleteFileQuietly(tempDbWalPath);
                        IOUtils.DeleteFileQuietly(tempDbShmPath);
                    }

                    session.SetResult(true);
                }
                catch (Exception e)
                {
                    session.SetException(e);
                }
            });
            // Throws the wrapped exception if any step failed; otherwise true.
            return session.AwaitResult();
        }

        /// <summary>
        /// 在数据库线程中等待执行结果
        /// </summary>
        private class SqlSession<T>
        {
            /// <summary>
            /// _result and _exception are written under _lock together with _done and read under it
            /// after _done is seen set.
            /// </summary>
            private T _result;
            private Exception _exception;
            private bool _done;
            private readonly object _lock = new object();

            /// <summary>
            /// Waits until one of the setters has run; if that happened before the call, _done is
            /// already true and no wait occurs. A stored exception is rethrown wrapped in a new
            /// SQLiteException, never as the original object.
            /// </summary>
            public T AwaitResult()
            {
                lock (_lock)
                {
                    while (!_done)
                    {
                        Preconditions.CheckState(Monitor.Wait(_lock), "等待数据库操作结果失败");
                    }
                    if (_exception != null)
                    {
                        throw new SQLiteException("执行数据库操作时发生错误", _exception);
                    }
                    return _result;
                }
            }

            public void SetResult(T result)
            {
                lock (_lock)
                {
                    // Each session accepts exactly one outcome; a second SetResult or SetException
                    // throws.
                    Preconditions.CheckState(!_done, "数据库操作结果已被设置");
                    _result = result;
                    _done = true;
                    // Wakes every waiter, since more than one thread could await the same session.
                    Monitor.PulseAll(_lock);
                }
            }

            public void SetException(Exception exception)
            {
                // A null exception would read as success in AwaitResult, so it is rejected.
                Preconditions.CheckNotNull(exception);
                lock (_lock)
                {
                    Preconditions.CheckState(!_done, "数据库操作结果已被设置");
                    _done = true;
                    _exception = exception;
                    Monitor.PulseAll(_lock);
                }
            }
        }

        /// <summary>
        /// 分步将数据库在线备份到备份文件
        /// </summary>
        private class DatabaseBackup
        {
            /// <summary>
            /// Every instance in this file comes from the public constructor with nulls, so the
            /// temp path and backup connection are derived inside BackupStep.
            /// </summary>
            private readonly SQLOperator _operator;
            private readonly SQLiteConnection _lastSourceConnection;
            private readonly string _backupFilePath;
            private readonly string _tmpFilePath;
            private object _backupHandle;
            private SQLiteConnection _backupConnection;

            private DatabaseBackup(SQLOperator sqlOperator, string backupFilePath, SQLiteConnection lastSourceConnection, SQLiteConnection backupConnection, string tmpFilePath, object backupHandle)
            {
                _operator = sqlOperator;
                _backupFilePath = backupFilePath;
                _lastSourceConnection = lastSourceConnection;
                _backupConnection = backupConnection;
                _tmpFilePath = tmpFilePath;
                _backupHandle = backupHandle;
            }

            internal DatabaseBackup(SQLOperator sqlOperator, string backupFilePath)
                : this(sqlOperator, backupFilePath, null, null, null, null)
            {
            }

            private string TmpFilePath
            {
                // For a backup file x.db this is db_backup_tmp_x.db in the backup directory.
                get { return Path.Combine(DirectoryUtils.RENLENIA_BACKUP_DB_DIR, BACKUP_TMP_FILE_PREFIX + Path.GetFileName(_backupFilePath)); }
            }

            internal void DeleteBackupTmpFile()
            {
                String bakTmpFile = TmpFilePath;
                if (Pri.LongPath.File.Exists(bakTmpFile))
                {
                    Pri.LongPath.File.Delete(bakTmpFile);
                }
            }

            private bool CheckTmpFileExistence()
            {
                return Pri.LongPath.File.Exists(TmpFilePath);
            }

            internal void Backup(SQLiteConnection conn)
            {
                BackupStep(conn, _lastSourceConnection, _tmpFilePath);
            }

            private void BackupStep(SQLiteConnection conn, SQLiteConnection lastSourceConnection, string tmpFilePath)
            {
                var fileNameWithExtension = Path.GetFileName(_backupFilePath);

                try
                {
                    // With no temp path supplied, an existing temp file aborts this run with a
                    // warning instead of being overwritten.
                    if (string.IsNullOrEmpty(tmpFilePath))
                    {
                        if (CheckTmpFileExistence())
                        {
                            _log.Warn("数据库备份连接参数缺失， 备份任务终止");
                            return;
                        }
                        tmpFilePath = TmpFilePath;
                    }

                    if (_backupConnection == null)
                    {
                        // Unpooled so that Close and Dispose below release the temp file before it
                        // is flushed and moved.
                        _backupConnection = new SQLiteConnection("data source = " + tmpFilePath + ";pooling=false");
                        _backupConnection.Open();
                        using (SQLiteCommand cmd = new SQLiteCommand(_backupConnection))
                        {
                            // Journaling and synchronous writes are off for the temp copy;
                            // durability comes from the explicit flush after the copy completes.
                            cmd.CommandText = string.Format("PRAGMA {0}={1}", "journal_mode", JournalMode.Off);
                            var x = cmd.ExecuteNonQuery();
                        }
                        using (SQLiteCommand cmd = new SQLiteCommand(_backupConnection))
                        {
                            cmd.CommandText = string.Format("PRAGMA {0}={1}", "synchronous", SynchronousMode.Off);
                            var x = cmd.ExecuteNonQuery();
                        }
                    }

                    // The provider's public backup call copies the database into the temp
                    // connection, BACKUP_SQL_DB_PAGE_COUNT pages a step, until no pages remain.
                    conn.BackupDatabase(_backupConnection, "main", "main", BACKUP_SQL_DB_PAGE_COUNT, null, 0);

                    // Closed before the file is reopened for flushing and then moved.
                    _backupConnection?.Close();
                    _backupConnection?.Dispose();

                    // Opened for write only to get a handle for FlushFileBuffers, which forces the
                    // copied data to disk before the temp file replaces the backup.
                    using (FileStream fs = new FileStream(tmpFilePath, FileMode.Open, FileAccess.Write))
                    {
                        if (!WinAPIUtils.FlushFileBuffers(fs.SafeFileHandle))
                        {
                            // A false return is reported with the Win32 error code taken from the
                            // last error.
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "Can not flush with winapi: " + tmpFilePath);
                        }
                    }
                    // The old backup is deleted before the move, so between these two steps no
                    // backup file exists.
                    if (Pri.LongPath.File.Exists(_backupFilePath))
                    {
                        Pri.LongPath.File.Delete(_backupFilePath);
                    }
                    Pri.LongPath.File.Move(tmpFilePath, _backupFilePath);
                    _log.Info("数据库 : " + fileNameWithExtension + " 备份完成");
                }
                catch (Exception e)
                {
                    // Any failure removes the partial temp file, so the next run, which aborts
                    // while a temp file exists, can proceed.
                    IOUtils.DeleteFileQuietly(tmpFilePath);
                    throw new FatalException("Error while backup db file : " + fileNameWithExtension, e);
                }
            }
        }
    }
}
