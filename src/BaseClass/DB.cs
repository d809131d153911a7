/*
 * Wraps ODBC access. CreateDB keeps a connection string, and each Query or ExecuteSQL call opens
 * its own connection and builds its command through CreateCommand. A failure is not thrown: the
 * call returns false and stores the caught exception in the Exception field. Each call resets that
 * field to null, so it only describes the latest call, and callers should read it only after a
 * false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace BaseClass.Data
{
    public class DBParam
    {
        public string Name;
        public object Value;

        public DBParam(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Lets callers collect parameters with Add and pass them on with ToArray.
    /// </summary>
    public class DBParams : List<DBParam>
    {
    }

    /// <summary>
    /// 以ODBC存取資料庫；參數依加入順序對應SQL中的 ? 標記
    /// </summary>
    public class DB
    {
        private string m_ConnString;

        /// <summary>
        /// 上一次執行失敗的例外，成功時為null
        /// </summary>
        public Exception Exception;

        public static DB CreateDB(string connString)
        {
            DB yDB = new DB();
            yDB.m_ConnString = connString;
            return yDB;
        }

        /// <summary>
        /// 查詢；有資料時傳回true，沒有資料或失敗時傳回false
        /// </summary>
        public bool Query(ref DataTable dt, string sql, DBParam[] pars)
        {
            Exception = null;
            try
            {
                using (OdbcConnection conn = new OdbcConnection(m_ConnString))
                using (OdbcDataAdapter da = new OdbcDataAdapter(CreateCommand(conn, sql, pars)))
                {
                    // Fill opens and closes the connection itself. Rows are appended, so if the
                    // table passed in already has rows, they count toward the true result.
                    da.Fill(dt);
                }
                return dt.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                Exception = ex;
                return false;
            }
        }

        public bool Query(string sql, DBParam[] pars)
        {
            DataTable dt = new DataTable();
            return Query(ref dt, sql, pars);
        }

        /// <summary>
        /// 執行SQL；有異動資料時傳回true，沒有異動或失敗時傳回false
        /// </summary>
        public bool ExecuteSQL(string sql, DBParam[] pars)
        {
            Exception = null;
            try
            {
                using (OdbcConnection conn = new OdbcConnection(m_ConnString))
                {
                    conn.Open();
                    // The affected-row count must be positive: zero, or -1 for statements that
                    // report no count, gives false even when the statement ran.
                    return CreateCommand(conn, sql, pars).ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
                return false;
            }
        }

        private OdbcCommand CreateCommand(OdbcConnection conn, string sql, DBParam[] pars)
        {
            OdbcCommand cmd = new OdbcCommand(sql, conn);
            // A null array gives a command with no parameters.
            if (pars != null)
            {
                foreach (DBParam par in pars)
                {
                    // ODBC fills the ? markers by position, so a name such as "@USER_ID" is only a
                    // label.
                    cmd.Parameters.Add(new OdbcParameter(par.Name, par.Value));
                }
            }
            return cmd;
        }
    }
}
