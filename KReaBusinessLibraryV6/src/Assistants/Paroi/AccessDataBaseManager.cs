/*
 * Opens a read-only OLE DB connection to an encrypted Access database as soon as it is constructed
 * and keeps it open for later queries. The database file is the one whose name sorts last among
 * the matching files in the configured folder. Callers run SQL text through ExecuteQuery, read
 * each column with GetInt, GetDouble or GetString, which return a sentinel for DBNull, and end
 * with Close.
 */
namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using System.Linq;

    public class AccessDataBaseManager
    {
        private OleDbConnection _conn;

        public AccessDataBaseManager()
        {
            _conn = new OleDbConnection(string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Mode=Read;Persist Security Info=False;Jet OLEDB:Database Password=<database-password>;Jet OLEDB:Encrypt Database=True", GetDataBaseFilePath()));
            _conn.Open();
        }

        /// <summary>
        /// The query text is run as given on the shared connection, and the returned reader stays
        /// tied to that connection until the caller closes it.
        /// </summary>
        public OleDbDataReader ExecuteQuery(String query)
        {
            OleDbCommand searchCommand = new OleDbCommand(query, _conn);
            return searchCommand.ExecuteReader();
        }

        /// <summary>
        /// After the first call the connection is null, so a second Close does nothing and
        /// ExecuteQuery can no longer be used.
        /// </summary>
        public void Close()
        {
            if (_conn != null)
            {
                if (_conn.State != ConnectionState.Closed)
                {
                    _conn.Close();
                }
                _conn = null;
            }
        }

        /// <summary>
        /// A DBNull column yields -1, which cannot be told apart from a stored -1.
        /// </summary>
        public Int32 GetInt(OleDbDataReader reader, string col)
        {
            if (reader[col] != DBNull.Value)
            {
                return Convert.ToInt32(reader[col]);
            }
            return -1;
        }

        /// <summary>
        /// A DBNull column yields NaN, so callers should test with double.IsNaN rather than ==.
        /// </summary>
        public Double GetDouble(OleDbDataReader reader, string col)
        {
            if (reader[col] != DBNull.Value)
            {
                return Convert.ToDouble(reader[col]);
            }
            return Double.NaN;
        }

        /// <summary>
        /// A DBNull column and an empty stored text both yield string.Empty.
        /// </summary>
        public String GetString(OleDbDataReader reader, string col)
        {
            if (reader[col] != DBNull.Value)
            {
                return Convert.ToString(reader[col]);
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps file names longer than six characters that start with AMDATA (any case) and end
        /// with MDB, then sorts full paths descending, so AMDATA2.mdb is picked over AMDATA1.mdb;
        /// returns an empty path when nothing matches.
        /// </summary>
        private string GetDataBaseFilePath()
        {
            var databaseFiles = Directory.GetFiles(Configuration.GetFolderPath(Configuration.EnumFileType.PilesDataBaseFile))
                                         .Where(file => Path.GetFileName(file.Trim()).Length > 6 &&
                                                   Path.GetFileName(file.Trim()).Substring(0, 6).ToUpperInvariant() == "AMDATA" &&
                                                   Path.GetFileName(file.Trim()).Substring(Path.GetFileName(file.Trim()).Length - 3, 3).ToUpper() == "MDB")
                                         .OrderByDescending(file => file);

            return databaseFiles.Count() > 0 ? databaseFiles.First() : string.Empty;
        }
    }
}
