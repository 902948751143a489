// Stand-in for the maker's Atus framework: only the members that Gallanix.Interface.Core and
// the ERP stand-in call. DataCollection selects records through System.Data's DataTable.Select.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Atus.Tasks
{
    public abstract class LongRunningTask<TProgress, TLog>
    {
        private TLog _Log;

        protected LongRunningTask(IProgress<TProgress> progress, TLog log, CancellationToken ct)
        {
            _Log = log;
        }

        protected TLog Log
        {
            get { return (_Log); }
        }
    }

    public class ProgressInfo
    {
    }
}

namespace Atus.Core.Logging
{
    public class SimpleLogger
    {
        private TextWriter _Writer;

        public SimpleLogger(TextWriter writer)
        {
            _Writer = writer;
        }

        public void TraceFormat(string format, params object[] args)
        {
            _Writer.WriteLine(format, args);
        }
    }
}

namespace Atus.Data
{
    /// <summary>
    /// Holds the records of source that the last Select matched, in its sort order.
    /// </summary>
    public class DataCollection<T> : IEnumerable<T>
    {
        private List<T> _Source;
        private List<T> _Items = new List<T>();

        protected DataCollection(List<T> source)
        {
            _Source = source;
        }

        public void Select(string filter, string sort)
        {
            // One column for each [Field] that filter or sort names, and one for the record itself.
            DataTable table = new DataTable();
            table.Columns.Add("", typeof(object));
            foreach (Match field in Regex.Matches(filter + sort, @"\[(\w+)\]"))
            {
                string name = field.Groups[1].Value;
                if (!table.Columns.Contains(name))
                {
                    table.Columns.Add(name, typeof(T).GetProperty(name).PropertyType);
                }
            }
            foreach (T record in _Source)
            {
                DataRow row = table.NewRow();
                row[0] = record;
                for (int i = 1; i < table.Columns.Count; i++)
                {
                    row[i] = typeof(T).GetProperty(table.Columns[i].ColumnName).GetValue(record) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            _Items.Clear();
            foreach (DataRow row in table.Select(filter, sort))
            {
                _Items.Add((T)row[0]);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return (_Items.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (GetEnumerator());
        }
    }
}
