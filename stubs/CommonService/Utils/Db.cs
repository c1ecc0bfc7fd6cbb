// Stand-in for the POS middleware's shared library (CommonService): database access on a SQLite
// file named by the environment variable POS_DB (default pos.db).
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace CommonService.Utils.Db
{
    public class DbHelper
    {
        private static SqliteConnection Open()
        {
            string file = Environment.GetEnvironmentVariable("POS_DB");
            SqliteConnection conn = new SqliteConnection("Data Source=" + (string.IsNullOrEmpty(file) ? "pos.db" : file));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 按名称绑定 paras 的公共属性到 SQL 中的 :NAME，SQL 未用到的属性忽略
        /// </summary>
        private static void Bind(SqliteCommand cmd, string sql, object paras)
        {
            cmd.CommandText = sql;
            if (paras == null)
            {
                return;
            }
            foreach (PropertyInfo p in paras.GetType().GetProperties())
            {
                if (Regex.IsMatch(sql, ":" + p.Name + @"\b"))
                {
                    cmd.Parameters.AddWithValue(":" + p.Name, p.GetValue(paras) ?? DBNull.Value);
                }
            }
        }

        public static DataTable SelectAll(string sql, object paras)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                Bind(cmd, sql, paras);
                DataTable dt = new DataTable();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        dt.Columns.Add(reader.GetName(i), typeof(object));
                    }
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        dt.Rows.Add(values);
                    }
                }
                return dt;
            }
        }

        public static int InsertOrUpdateSqlWithTran(string sql, object paras)
        {
            using (SqliteConnection conn = Open())
            using (SqliteTransaction tran = conn.BeginTransaction())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.Transaction = tran;
                Bind(cmd, sql, paras);
                int rows = cmd.ExecuteNonQuery();
                tran.Commit();
                return rows;
            }
        }
    }

    public class DbUtils
    {
        public static string GetString(object value)
        {
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
        }

        public static int GetInt(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        public static DateTime GetDateTime(object value)
        {
            return value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        /// <summary>
        /// Oracle 的 NVL( 换成 SQLite 的 IFNULL(
        /// </summary>
        public static string GetNvl(string expr)
        {
            return expr.Replace("NVL(", "IFNULL(");
        }
    }
}
