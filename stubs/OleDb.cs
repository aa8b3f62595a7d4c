// Stand-in for the Access OLE DB provider (System.Data.OleDb with Microsoft.ACE.OLEDB.12.0), which Mono lacks.
// Only the members Form1.cs calls. It opens the file named by "Data Source=" as an SQLite database
// through Mono.Data.Sqlite and hands each query on to it, with Access's #MM/dd/yyyy# dates as 'yyyy-MM-dd'.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection Connection;

        public OleDbConnection(String connectionString)
        {
            String source = Regex.Match(connectionString, "Data Source=([^;]*)").Groups[1].Value;
            Connection = new SqliteConnection("Data Source=" + source.Replace('\\', Path.DirectorySeparatorChar) + ";FailIfMissing=True");
        }

        public void Open()
        {
            Connection.Open();
        }
    }

    public class OleDbCommand
    {
        private SqliteCommand command;

        public OleDbCommand(String commandText, OleDbConnection connection)
        {
            command = new SqliteCommand(connection.Connection);
            CommandText = commandText;
        }

        public String CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = Regex.Replace(value, "#(\\d\\d)/(\\d\\d)/(\\d{4})#", "'$3-$1-$2'"); }
        }

        public SqliteParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(command.ExecuteReader());
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public object GetValue(int i)
        {
            return reader.GetValue(i);
        }

        public void Close()
        {
            reader.Close();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
