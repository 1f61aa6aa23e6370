/*
 * Parameterless DbException subtype that adds no data or message of its own.
 */
using System.Data.Common;

namespace Renlenia.Common.DAO {
    public class ConcurrentDbUpdateException : DbException {
        public ConcurrentDbUpdateException() : base() { }
    }
}
