// Stand-in for Microsoft SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), written
// from the calls this program makes. Everything is handed on to SQLite through Mono.Data.Sqlite.
// On disk: DateTime values are text "yyyy-MM-dd HH:mm:ss.FFFFFFF" (sorts and compares as text),
// bool is 0/1. A result set loads its rows (with their rowid) into memory, keeps a position, and
// writes Update, Delete and Insert through to the table at once, by rowid. Every SQLite error
// surfaces as SqlCeException.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions { None = 0, Updatable = 1, Scrollable = 2 }

    public enum DbSeekOptions { FirstEqual }

    // A bound of SetRange is inclusive only when its flag is given.
    [Flags]
    public enum DbRangeOptions { InclusiveStart = 1, InclusiveEnd = 2 }

    public enum DbInsertOptions { PositionOnInsertedRow = 1 }

    public enum RepairOption { RecoverCorruptedRows }

    public class SqlCeException : Common.DbException
    {
        internal SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public class SqlCeConnection : IDisposable
    {
        private readonly string connectionString;
        internal SqliteConnection Inner;

        public SqlCeConnection(string connectionString) { this.connectionString = connectionString; }

        public ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

        public void Open()
        {
            if (Inner != null) throw new InvalidOperationException("The connection is already open.");
            Inner = Lite.Open(connectionString);
        }

        public void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        public void Dispose() { Close(); }

        public SqlCeCommand CreateCommand() { return new SqlCeCommand(this); }

        internal SqliteConnection Live
        {
            get
            {
                if (Inner == null) throw new InvalidOperationException("The command needs an open connection.");
                return Inner;
            }
        }
    }

    public class SqlCeParameter
    {
        internal readonly string Name;
        internal SqlCeParameter(string name) { Name = SqlCeParameterCollection.Norm(name); }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        // Names match with or without the leading '@', ignoring case.
        public SqlCeParameter this[string parameterName]
        {
            get
            {
                string name = Norm(parameterName);
                foreach (SqlCeParameter p in Items)
                    if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
                throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            }
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type) { return Add(parameterName, type, 0); }

        // Type and size are not enforced: SQLite stores what is bound.
        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            SqlCeParameter p = new SqlCeParameter(parameterName);
            Items.Add(p);
            return p;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter p = Add(parameterName, SqlDbType.Variant, 0);
            p.Value = value;
            return p;
        }

        internal static string Norm(string name) { return name.StartsWith("@", StringComparison.Ordinal) ? name : "@" + name; }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqlCeConnection connection;
        private DbRangeOptions rangeOptions;
        private object[] rangeStart, rangeEnd;

        internal SqlCeCommand(SqlCeConnection connection)
        {
            this.connection = connection;
            CommandType = CommandType.Text;
            Parameters = new SqlCeParameterCollection();
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        // Used with CommandType.TableDirect: rows come in this index's order.
        public string IndexName { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        // Limits a TableDirect command to the keys from start to end in index order (for a
        // descending key column the start is the larger value).
        public void SetRange(DbRangeOptions dbRangeOptions, object[] startData, object[] endData)
        {
            rangeOptions = dbRangeOptions;
            rangeStart = startData;
            rangeEnd = endData;
        }

        // SQLite compiles the statement when it runs, so nothing is checked here.
        public void Prepare() { }

        public int ExecuteNonQuery()
        {
            return Lite.Run(() => { using (SqliteCommand c = Plan(false).Command(connection)) return c.ExecuteNonQuery(); });
        }

        public object ExecuteScalar()
        {
            return Lite.Run(() => { using (SqliteCommand c = Plan(false).Command(connection)) return c.ExecuteScalar(); });
        }

        public SqlCeDataReader ExecuteReader()
        {
            SqliteCommand c = Plan(false).Command(connection);
            try { return Lite.Run(() => new SqlCeDataReader(c)); }
            catch { c.Dispose(); throw; }
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            return new SqlCeResultSet(connection, Plan(true), options);
        }

        public void Dispose() { }

        // Works out the SQL to run. With withRowId the table's rowid is selected first (hidden
        // from the caller) so that result sets can write rows back.
        private Query Plan(bool withRowId)
        {
            Query q = new Query();
            if (CommandType != CommandType.TableDirect)
            {
                q.Sql = CommandText;
                foreach (SqlCeParameter p in Parameters.Items) q.Args.Add(new KeyValuePair<string, object>(p.Name, p.Value));
                Match m = withRowId ? Query.SelectFrom.Match(CommandText ?? "") : Match.Empty;
                if (m.Success)
                {
                    q.Table = m.Groups["t"].Value;
                    string qualifier = m.Groups["a"].Success ? m.Groups["a"].Value : q.Table;
                    q.Fallback = q.Sql;
                    q.Sql = "SELECT " + qualifier + ".rowid, " + m.Groups["rest"].Value;
                }
                return q;
            }
            q.Table = Lite.Quote(CommandText.Trim().Trim('[', ']', '"'));
            StringBuilder sql = new StringBuilder(withRowId ? "SELECT rowid, * FROM " : "SELECT * FROM ").Append(q.Table);
            if (!string.IsNullOrEmpty(IndexName))
            {
                q.Index = Lite.IndexColumns(connection.Live, IndexName);
                string start = Bound(q, rangeStart, "s", true, (rangeOptions & DbRangeOptions.InclusiveStart) != 0);
                string end = Bound(q, rangeEnd, "e", false, (rangeOptions & DbRangeOptions.InclusiveEnd) != 0);
                if (start != null || end != null)
                    sql.Append(" WHERE ").Append(start ?? "1").Append(" AND ").Append(end ?? "1");
                sql.Append(" ORDER BY ");
                foreach (IndexKey k in q.Index) sql.Append(k.Column).Append(k.Desc ? " DESC, " : ", ");
            }
            else sql.Append(" ORDER BY ");
            q.Sql = sql.Append("rowid").ToString();
            return q;
        }

        // Condition for one end of the range: keys compared column by column in index order.
        private static string Bound(Query q, object[] key, string prefix, bool isStart, bool inclusive)
        {
            int n = 0;
            while (key != null && n < key.Length && n < q.Index.Length && key[n] != null && !(key[n] is DBNull)) n++;
            if (n == 0) return null;
            string cond = null;
            for (int i = n - 1; i >= 0; i--)
            {
                string name = "@" + prefix + i;
                q.Args.Add(new KeyValuePair<string, object>(name, key[i]));
                string op = (isStart != q.Index[i].Desc) ? ">" : "<";
                cond = cond == null
                    ? q.Index[i].Column + " " + op + (inclusive ? "= " : " ") + name
                    : "(" + q.Index[i].Column + " " + op + " " + name + " OR (" + q.Index[i].Column + " = " + name + " AND " + cond + "))";
            }
            return cond;
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        internal string[] Names;
        internal Type[] Types;
        internal object[] Row;
        private SqliteCommand command;
        private SqliteDataReader reader;

        internal SqlCeDataReader() { }

        internal SqlCeDataReader(SqliteCommand command)
        {
            this.command = command;
            reader = command.ExecuteReader();
            Describe(reader, 0);
        }

        public virtual bool Read()
        {
            Row = null;
            if (reader == null) return false;
            Row = Lite.Run(() => reader.Read() ? Lite.Values(reader, 0, Names.Length) : null);
            return Row != null;
        }

        public string GetName(int ordinal) { return Names[ordinal]; }

        public int GetOrdinal(string name)
        {
            for (int i = 0; i < Names.Length; i++)
                if (string.Equals(Names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }

        public object this[string name] { get { return Lite.At(Row, GetOrdinal(name)); } }
        public bool IsDBNull(int ordinal) { return Lite.At(Row, ordinal) is DBNull; }
        public string GetString(int ordinal) { return Lite.AsString(Lite.At(Row, ordinal)); }
        public int GetInt32(int ordinal) { return Lite.AsInt32(Lite.At(Row, ordinal)); }
        public DateTime GetDateTime(int ordinal) { return Lite.AsDateTime(Lite.At(Row, ordinal)); }

        internal void Describe(SqliteDataReader r, int skip)
        {
            Names = new string[r.FieldCount - skip];
            Types = new Type[Names.Length];
            for (int i = 0; i < Names.Length; i++)
            {
                Names[i] = r.GetName(i + skip);
                Types[i] = r.GetFieldType(i + skip);
            }
        }

        public void Close()
        {
            if (reader != null) { reader.Dispose(); command.Dispose(); }
            reader = null;
            Row = null;
        }

        public void Dispose() { Close(); }
    }

    // A scrollable cursor over rows held in memory. Position is the index of the current row;
    // after Delete or Seek the cursor sits in the gap before row [position] (no current row).
    public class SqlCeResultSet : SqlCeDataReader, IListSource
    {
        internal readonly List<RowView> Rows = new List<RowView>();
        private readonly SqlCeConnection connection;
        private readonly Query query;
        private readonly ResultSetOptions options;
        private int position = -1;
        private bool inGap;
        private bool[] changed;
        private ResultSetView view;

        internal SqlCeResultSet(SqlCeConnection connection, Query query, ResultSetOptions options)
        {
            this.connection = connection;
            this.query = query;
            this.options = options;
            Load();
        }

        public bool HasRows { get { return Rows.Count > 0; } }

        public ResultSetView ResultSetView { get { return view ?? (view = new ResultSetView(this)); } }

        public IList GetList() { return ResultSetView; }

        bool IListSource.ContainsListCollection { get { return false; } }

        public override bool Read()
        {
            if (!inGap) position++;
            return MoveTo(position);
        }

        public bool ReadLast() { Scrollable(); return MoveTo(Rows.Count - 1); }

        public bool ReadPrevious() { Scrollable(); return MoveTo(position - 1); }

        // Places the cursor so that the next Read lands on the first row whose leading index
        // keys equal the given values.
        public bool Seek(DbSeekOptions dbSeekOptions, params object[] index)
        {
            // dbSeekOptions is never read, so every seek behaves as FirstEqual. SQL Server Compact
            // also offers LastEqual, After, AfterEqual, Before and BeforeEqual.
            if (query.Index == null) throw new InvalidOperationException("Seek needs the command's IndexName.");
            StringBuilder sql = new StringBuilder("SELECT rowid FROM ").Append(query.Table).Append(" WHERE 1");
            for (int i = 0; i < index.Length; i++)
                sql.Append(" AND ").Append(query.Index[i].Column).Append(" = @p").Append(i);
            HashSet<long> hits = new HashSet<long>();
            Lite.Run(() =>
            {
                using (SqliteCommand c = Lite.Command(connection.Live, sql.ToString(), index))
                using (SqliteDataReader r = c.ExecuteReader())
                    while (r.Read()) hits.Add(r.GetInt64(0));
                return 0;
            });
            for (int i = 0; hits.Count > 0 && i < Rows.Count; i++)
            {
                if (!hits.Contains(Rows[i].RowId)) continue;
                MoveTo(i);
                Row = null;
                inGap = true;
                return true;
            }
            return false;
        }

        public void SetString(int ordinal, string value) { Stage(ordinal, value); }
        public void SetInt32(int ordinal, int value) { Stage(ordinal, value); }
        public void SetDateTime(int ordinal, DateTime value) { Stage(ordinal, value); }

        // Writes the columns set since the cursor came to this row back to the table.
        public void Update()
        {
            RowView current = Current();
            if (changed == null) return;
            StringBuilder sql = new StringBuilder("UPDATE ").Append(query.Table).Append(" SET ");
            List<object> args = new List<object>();
            for (int i = 0; i < changed.Length; i++)
            {
                if (!changed[i]) continue;
                sql.Append(args.Count > 0 ? ", " : "").Append(Lite.Quote(Names[i])).Append(" = @p").Append(args.Count);
                args.Add(Row[i]);
            }
            sql.Append(" WHERE rowid = @p").Append(args.Count);
            args.Add(current.RowId);
            Lite.Run(() => Lite.NonQuery(connection.Live, sql.ToString(), args.ToArray()));
            current.Values = Row;
            changed = null;
        }

        // Deletes the current row from the table; the cursor is left between its neighbours.
        public void Delete()
        {
            RowView current = Current();
            Lite.Run(() => Lite.NonQuery(connection.Live, "DELETE FROM " + query.Table + " WHERE rowid = @p0", current.RowId));
            Rows.RemoveAt(position);
            Row = null;
            changed = null;
            inGap = true;
        }

        public SqlCeUpdatableRecord CreateRecord()
        {
            object[] values = new object[Names.Length];
            for (int i = 0; i < values.Length; i++) values[i] = DBNull.Value;
            return new SqlCeUpdatableRecord(Names, values);
        }

        // Inserts the columns set on the record (the others take their defaults), then reloads
        // the rows so the new one sits in its place in the order.
        public void Insert(SqlCeUpdatableRecord record, DbInsertOptions options)
        {
            Updatable();
            StringBuilder columns = new StringBuilder(), values = new StringBuilder();
            List<object> args = new List<object>();
            for (int i = 0; i < record.Values.Length; i++)
            {
                if (!record.Changed[i]) continue;
                columns.Append(args.Count > 0 ? ", " : "").Append(Lite.Quote(Names[i]));
                values.Append(args.Count > 0 ? ", " : "").Append("@p").Append(args.Count);
                args.Add(record.Values[i]);
            }
            string sql = "INSERT INTO " + query.Table + (args.Count == 0 ? " DEFAULT VALUES" : " (" + columns + ") VALUES (" + values + ")");
            bool onInserted = (options & DbInsertOptions.PositionOnInsertedRow) != 0, gap = inGap && !onInserted;
            int before = position;
            long keep = position >= 0 && position < Rows.Count ? Rows[position].RowId : long.MinValue;
            long id = Lite.Run(() =>
            {
                Lite.NonQuery(connection.Live, sql, args.ToArray());
                return (long)Lite.Scalar(connection.Live, "SELECT last_insert_rowid()");
            });
            Load();
            int found = Rows.FindIndex(r => r.RowId == (onInserted ? id : keep));
            MoveTo(found >= 0 ? found : before < 0 ? -1 : Rows.Count);
            if (gap && found >= 0) { Row = null; inGap = true; }
        }

        private void Load()
        {
            Rows.Clear();
            try
            {
                Lite.Run(() => { Fill(); return 0; });
            }
            catch (SqlCeException) when (query.Fallback != null)
            {
                // The query could not take the rowid (a view, say): read it as it is, not updatable.
                query.Sql = query.Fallback;
                query.Fallback = query.Table = null;
                Lite.Run(() => { Fill(); return 0; });
            }
            position = -1;
            inGap = false;
            Row = null;
            changed = null;
        }

        private void Fill()
        {
            Rows.Clear();
            int skip = query.Table != null ? 1 : 0;
            using (SqliteCommand c = query.Command(connection))
            using (SqliteDataReader r = c.ExecuteReader())
            {
                Describe(r, skip);
                while (r.Read()) Rows.Add(new RowView(this, skip == 1 ? r.GetInt64(0) : 0, Lite.Values(r, skip, Names.Length)));
            }
        }

        private bool MoveTo(int index)
        {
            inGap = false;
            changed = null;
            position = Math.Max(-1, Math.Min(index, Rows.Count));
            Row = position >= 0 && position < Rows.Count ? Rows[position].Values : null;
            return Row != null;
        }

        private RowView Current()
        {
            Updatable();
            if (Row == null) throw new InvalidOperationException("There is no current row.");
            return Rows[position];
        }

        private void Stage(int ordinal, object value)
        {
            Current();
            if (changed == null)
            {
                changed = new bool[Names.Length];
                Row = (object[])Row.Clone();
            }
            Row[ordinal] = value ?? DBNull.Value;
            changed[ordinal] = true;
        }

        private void Updatable()
        {
            if ((options & ResultSetOptions.Updatable) == 0 || query.Table == null)
                throw new InvalidOperationException("The result set is not updatable.");
        }

        private void Scrollable()
        {
            if ((options & ResultSetOptions.Scrollable) == 0)
                throw new InvalidOperationException("The result set is not scrollable.");
        }
    }

    public class SqlCeUpdatableRecord
    {
        internal readonly string[] Names;
        internal readonly object[] Values;
        internal readonly bool[] Changed;

        internal SqlCeUpdatableRecord(string[] names, object[] values)
        {
            Names = names;
            Values = values;
            Changed = new bool[values.Length];
        }

        public string GetString(int ordinal) { return Lite.AsString(Values[ordinal]); }
        public void SetString(int ordinal, string value) { Set(ordinal, value); }
        public void SetInt32(int ordinal, int value) { Set(ordinal, value); }

        private void Set(int ordinal, object value)
        {
            Values[ordinal] = value ?? DBNull.Value;
            Changed[ordinal] = true;
        }
    }

    // One row of a result set as an item of its ResultSetView.
    public class RowView
    {
        internal readonly SqlCeResultSet Owner;
        internal readonly long RowId;
        internal object[] Values;

        internal RowView(SqlCeResultSet owner, long rowId, object[] values)
        {
            Owner = owner;
            RowId = rowId;
            Values = values;
        }

        public SqlCeUpdatableRecord UpdatableRecord
        {
            get { return new SqlCeUpdatableRecord(Owner.Names, (object[])Values.Clone()); }
        }
    }

    // Read-only bindable list of a result set's rows; its item properties are the columns.
    public class ResultSetView : IList, ITypedList
    {
        private readonly SqlCeResultSet owner;

        internal ResultSetView(SqlCeResultSet owner) { this.owner = owner; }

        int ICollection.Count { get { return owner.Rows.Count; } }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)owner.Rows).CopyTo(array, index); }
        IEnumerator IEnumerable.GetEnumerator() { return owner.Rows.GetEnumerator(); }
        object IList.this[int index] { get { return owner.Rows[index]; } set { throw new NotSupportedException(); } }
        /// <summary>
        /// Editing through binding is refused here: IsReadOnly is true, and the setters and list
        /// changes throw NotSupportedException. SQL Server Compact's ResultSetView, by contrast,
        /// lets bound controls edit an updatable result set.
        /// </summary>
        bool IList.IsReadOnly { get { return true; } }
        bool IList.IsFixedSize { get { return true; } }
        bool IList.Contains(object value) { return owner.Rows.Contains(value as RowView); }
        int IList.IndexOf(object value) { return owner.Rows.IndexOf(value as RowView); }
        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptor[] columns = new PropertyDescriptor[owner.Names.Length];
            for (int i = 0; i < columns.Length; i++) columns[i] = new Column(owner.Names[i], i, owner.Types[i]);
            return new PropertyDescriptorCollection(columns, true);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) { return ""; }

        private sealed class Column : PropertyDescriptor
        {
            private readonly int ordinal;
            private readonly Type type;

            internal Column(string name, int ordinal, Type type) : base(name, null)
            {
                this.ordinal = ordinal;
                this.type = type;
            }

            public override Type ComponentType { get { return typeof(RowView); } }
            public override Type PropertyType { get { return type; } }
            public override bool IsReadOnly { get { return true; } }
            public override object GetValue(object component) { return ((RowView)component).Values[ordinal]; }
            public override void SetValue(object component, object value) { throw new NotSupportedException(); }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }

    public class SqlCeDataAdapter
    {
        private readonly SqlCeCommand selectCommand;

        public SqlCeDataAdapter(SqlCeCommand selectCommand) { this.selectCommand = selectCommand; }

        public int Fill(DataTable dataTable)
        {
            using (SqlCeDataReader reader = selectCommand.ExecuteReader())
            {
                for (int i = 0; i < reader.Names.Length; i++)
                    if (!dataTable.Columns.Contains(reader.Names[i])) dataTable.Columns.Add(reader.Names[i], reader.Types[i]);
                int count = 0;
                for (; reader.Read(); count++)
                {
                    DataRow row = dataTable.NewRow();
                    for (int i = 0; i < reader.Names.Length; i++) row[reader.Names[i]] = reader.Row[i];
                    dataTable.Rows.Add(row);
                }
                return count;
            }
        }
    }

    public class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        // True when SQLite's integrity check passes; a damaged file gives false.
        public bool Verify()
        {
            try
            {
                using (SqliteConnection c = Lite.Open(connectionString))
                    return "ok".Equals(Lite.Run(() => Lite.Scalar(c, "PRAGMA integrity_check")));
            }
            catch (SqlCeException e) when (e.InnerException is SqliteException
                && (((SqliteException)e.InnerException).ErrorCode == SQLiteErrorCode.Corrupt
                    || ((SqliteException)e.InnerException).ErrorCode == SQLiteErrorCode.NotADatabase))
            {
                return false;
            }
        }

        // Rebuilds the database into the file named by connectionString (in place when it is the
        // same file). Rows SQLite cannot read make the rebuild fail with SqlCeException.
        public void Repair(string connectionString, RepairOption options)
        {
            // options is never read. In SQL Server Compact the RepairOption chooses how corrupted
            // rows are treated, for example deleted or recovered.
            string source = Path.GetFullPath(Lite.DataSource(this.connectionString));
            string target = Path.GetFullPath(Lite.DataSource(connectionString ?? this.connectionString));
            using (SqliteConnection c = Lite.Open(this.connectionString))
            {
                if (source == target) Lite.Run(() => Lite.NonQuery(c, "VACUUM"));
                else
                {
                    File.Delete(target);
                    Lite.Run(() => Lite.NonQuery(c, "VACUUM INTO @p0", target));
                }
            }
        }

        // Rebuilds the file to give free pages back.
        public void Shrink()
        {
            using (SqliteConnection c = Lite.Open(connectionString)) Lite.Run(() => Lite.NonQuery(c, "VACUUM"));
        }

        public void Dispose() { }
    }

    // One key column of an index: the column (with the index's collation) and its direction.
    internal struct IndexKey
    {
        internal string Column;
        internal bool Desc;
    }

    internal sealed class Query
    {
        // SELECT ... FROM table [alias] ...: the table a SELECT result set writes back to.
        internal static readonly Regex SelectFrom = new Regex(
            @"^\s*select\s+(?!distinct\b)(?<rest>.*?\bfrom\s+(?<t>\[[^\]]+\]|""[^""]+""|\w+)(?:\s+(?:as\s+)?(?<a>(?!(?:where|order|group|having|limit|join|inner|left|cross|natural|union)\b)\w+))?(?!\s*(?:,|\bjoin\b|\binner\b|\bleft\b|\bcross\b|\bnatural\b)).*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        internal string Sql, Fallback, Table;
        internal IndexKey[] Index;
        internal readonly List<KeyValuePair<string, object>> Args = new List<KeyValuePair<string, object>>();

        internal SqliteCommand Command(SqlCeConnection connection)
        {
            SqliteCommand c = connection.Live.CreateCommand();
            c.CommandText = Sql;
            foreach (KeyValuePair<string, object> a in Args) c.Parameters.Add(new SqliteParameter(a.Key, Lite.ToDb(a.Value)));
            return c;
        }
    }

    internal static class Lite
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        internal static T Run<T>(Func<T> action)
        {
            try { return action(); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        // The Data Source (or DataSource) of a connection string; other keys are ignored.
        internal static string DataSource(string connectionString)
        {
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0 || part.Substring(0, eq).Replace(" ", "").Trim().ToLowerInvariant() != "datasource") continue;
                string path = part.Substring(eq + 1).Trim().Trim('"', '\'');
                return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
            }
            throw new ArgumentException("The connection string names no Data Source.");
        }

        internal static SqliteConnection Open(string connectionString)
        {
            string path = DataSource(connectionString);
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]", null);
            SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
            b.DataSource = path;
            b.FailIfMissing = true;
            b.DateTimeFormat = SQLiteDateFormats.ISO8601;
            SqliteConnection c = new SqliteConnection(b.ToString());
            try { Run(() => { c.Open(); return 0; }); }
            catch { c.Dispose(); throw; }
            return c;
        }

        internal static IndexKey[] IndexColumns(SqliteConnection c, string index)
        {
            List<IndexKey> keys = new List<IndexKey>();
            Run(() =>
            {
                using (SqliteCommand cmd = Command(c, "PRAGMA index_xinfo(" + Quote(index) + ")"))
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        if (Convert.ToInt32(r["key"]) == 1 && !(r["name"] is DBNull))
                            keys.Add(new IndexKey { Column = Quote((string)r["name"]) + " COLLATE " + r["coll"], Desc = Convert.ToInt32(r["desc"]) == 1 });
                return 0;
            });
            if (keys.Count == 0) throw new SqlCeException("The specified index does not exist. [ " + index + " ]", null);
            return keys.ToArray();
        }

        internal static SqliteCommand Command(SqliteConnection c, string sql, params object[] args)
        {
            SqliteCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, ToDb(args[i])));
            return cmd;
        }

        internal static int NonQuery(SqliteConnection c, string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(c, sql, args)) return cmd.ExecuteNonQuery();
        }

        internal static object Scalar(SqliteConnection c, string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(c, sql, args)) return cmd.ExecuteScalar();
        }

        // Values of one row. A datetime column holding text that is not a date comes back as text.
        internal static object[] Values(SqliteDataReader r, int skip, int n)
        {
            object[] values = new object[n];
            for (int i = 0; i < n; i++)
            {
                try { values[i] = r.GetValue(i + skip); }
                catch (FormatException) { values[i] = r.GetString(i + skip); }
            }
            return values;
        }

        internal static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is bool) return (bool)value ? 1L : 0L;
            return value;
        }

        internal static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        internal static object At(object[] row, int ordinal)
        {
            if (row == null) throw new InvalidOperationException("No data exists for the row/column.");
            return row[ordinal];
        }

        internal static string AsString(object value)
        {
            if (value is DBNull) throw new SqlNullValueException();
            return (string)value;
        }

        internal static int AsInt32(object value)
        {
            if (value is DBNull) throw new SqlNullValueException();
            if (value is string || value is DateTime) throw new InvalidCastException();
            // Any numeric value is converted here, and Convert.ToInt32 throws OverflowException
            // beyond the Int32 range. SQL Server Compact's GetInt32 instead throws
            // InvalidCastException for a column that is not int.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        internal static DateTime AsDateTime(object value)
        {
            if (value is DBNull) throw new SqlNullValueException();
            // Text is parsed here, so a string that is not a date throws FormatException. SQL
            // Server Compact's GetDateTime instead throws InvalidCastException for a column that
            // is not datetime.
            if (value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return (DateTime)value;
        }
    }
}
