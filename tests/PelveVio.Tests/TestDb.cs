/*
 * Rebuilds a fresh SQLite test database and runs SQL through DbHelper. Test parallelization is
 * switched off because every test shares the one file and the process-wide POS_DB variable.
 */
using System;
using System.IO;
using CommonService.Utils.Db;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelveVio.Tests
{
    /// <summary>
    /// A SQLite file made anew from db/schema.sql, named to the plug-in by POS_DB.
    /// </summary>
    public static class TestDb
    {
        public static void Create()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "test.db");
            // Pooled connections are cleared first so none still holds the old file when it is
            // deleted.
            SqliteConnection.ClearAllPools();
            File.Delete(file);
            Environment.SetEnvironmentVariable("POS_DB", file);
            Exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
        }

        public static int Exec(string sql, object paras = null)
        {
            return DbHelper.InsertOrUpdateSqlWithTran(sql, paras);
        }

        public static object Scalar(string sql, object paras = null)
        {
            // Reads the first column of the first row, so an empty result throws.
            return DbHelper.SelectAll(sql, paras).Rows[0][0];
        }
    }
}
