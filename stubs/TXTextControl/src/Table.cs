// Stand-in for the commercial word-processor control (TXTextControl): tables. A table is a block
// of lines in the control's text, "[tabla N]", one line "| cell | cell |" per row, "[/tabla]";
// its rows, columns and the table itself are found from the caret.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TXTextControl
{
    public class Table
    {
        private TextControl tc;
        private int id;
        internal Table(TextControl tc, int id) { this.tc = tc; this.id = id; }

        public int ID { get { return id; } }
        public TableColumnCollection Columns { get { return new TableColumnCollection(this); } }
        public TableRowCollection Rows { get { return new TableRowCollection(this); } }

        private static readonly Regex block = new Regex(@"\[tabla (\d+)\]\n((?:\|.*\n)*)\[/tabla\]\n?");

        internal static IEnumerable<Match> blocks(TextControl tc) { foreach (Match m in block.Matches(tc.Text)) yield return m; }

        internal Match find()
        {
            foreach (Match m in blocks(tc)) if (int.Parse(m.Groups[1].Value) == id) return m;
            throw new InvalidOperationException("La tabla " + id + " no existe.");
        }

        internal static string row(int columns)
        {
            string r = "|";
            for (int c = 0; c < columns; c++) r += "  |";
            return r + "\n";
        }

        /// <summary>The table's rows as cells, the caret's row and column.</summary>
        internal List<List<string>> cells(out int caretRow, out int caretColumn)
        {
            Match m = find();
            List<List<string>> rows = new List<List<string>>();
            caretRow = caretColumn = -1;
            int start = m.Groups[2].Index;
            foreach (string line in m.Groups[2].Value.TrimEnd('\n').Split('\n'))
            {
                if (line == "") break;
                List<string> cols = new List<string>(line.Substring(1, line.Length - 2).Split('|'));
                int caret = tc.SelectionStart - start;
                if (caret >= 0 && caret <= line.Length)
                {
                    caretRow = rows.Count;
                    caretColumn = Math.Max(0, Math.Min(cols.Count - 1, line.Substring(0, caret).Split('|').Length - 2));
                }
                rows.Add(cols);
                start += line.Length + 1;
            }
            return rows;
        }

        internal void write(List<List<string>> rows)
        {
            Match m = find();
            string text = "";
            foreach (List<string> r in rows) text += "|" + string.Join("|", r.ToArray()) + "|\n";
            tc.replace(m.Groups[2].Index, m.Groups[2].Length, text);
        }
    }

    public class TableColumnCollection
    {
        private Table t;
        internal TableColumnCollection(Table t) { this.t = t; }

        public void Add(TableAddPosition position)
        {
            int r, c;
            List<List<string>> rows = t.cells(out r, out c);
            foreach (List<string> cols in rows) cols.Insert(position == TableAddPosition.Before ? Math.Max(c, 0) : c + 1, "  ");
            t.write(rows);
        }

        public void Remove()
        {
            int r, c;
            List<List<string>> rows = t.cells(out r, out c);
            if (c < 0 || rows[0].Count < 2) return;
            foreach (List<string> cols in rows) cols.RemoveAt(c);
            t.write(rows);
        }
    }

    public class TableRowCollection
    {
        private Table t;
        internal TableRowCollection(Table t) { this.t = t; }

        public void Add(TableAddPosition position, int count)
        {
            int r, c;
            List<List<string>> rows = t.cells(out r, out c);
            for (int i = 0; i < count; i++)
            {
                List<string> empty = new List<string>();
                foreach (string cell in rows[0]) empty.Add("  ");
                rows.Insert(position == TableAddPosition.Before ? Math.Max(r, 0) : r + 1, empty);
            }
            t.write(rows);
        }

        public void Remove()
        {
            int r, c;
            List<List<string>> rows = t.cells(out r, out c);
            if (r < 0 || rows.Count < 2) return;
            rows.RemoveAt(r);
            t.write(rows);
        }
    }

    public class TableCollection : IEnumerable
    {
        private TextControl tc;
        internal TableCollection(TextControl tc) { this.tc = tc; }

        public IEnumerator GetEnumerator()
        {
            List<Table> all = new List<Table>();
            foreach (Match m in Table.blocks(tc)) all.Add(new Table(tc, int.Parse(m.Groups[1].Value)));
            return all.GetEnumerator();
        }

        /// <summary>The table at the caret, or null.</summary>
        public Table GetItem()
        {
            foreach (Match m in Table.blocks(tc))
                if (tc.SelectionStart > m.Index && tc.SelectionStart < m.Index + m.Length) return new Table(tc, int.Parse(m.Groups[1].Value));
            return null;
        }

        /// <summary>An ordinary table gets the lowest ID that no table has.</summary>
        public void Add(int rows, int columns)
        {
            int id = 1;
            foreach (Table t in this) if (t.ID >= id && t.ID < 100) id = t.ID + 1;
            Add(rows, columns, id);
        }

        /// <summary>Inserts the table on its own lines at the caret, with the caret in its first cell.</summary>
        public void Add(int rows, int columns, int id)
        {
            string text = "[tabla " + id + "]\n";
            for (int r = 0; r < rows; r++) text += Table.row(columns);
            text += "[/tabla]\n";
            int at = tc.SelectionStart;
            if (at > 0 && tc.Text[at - 1] != '\n') text = "\n" + text;
            at = tc.insert(text);
            tc.SelectionStart = tc.Text.IndexOf("]\n", at) + 4;
        }

        public void Remove()
        {
            Table t = GetItem();
            if (t == null) return;
            Match m = t.find();
            tc.replace(m.Index, m.Length, "");
        }
    }
}
