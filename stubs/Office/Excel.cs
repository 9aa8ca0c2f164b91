// Stand-in for Excel's interop assembly (Excel is a host program that no registry serves):
// one sheet of cells, 1-based; an empty cell reads null from Value and Value2, as in Excel.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        object Selection { get; }
        object ActiveSheet { get; }
        Range Cells { get; }
    }

    public class Application : _Application
    {
        public Worksheet Sheet = new Worksheet();
        public object Selection { get; private set; }
        public object ActiveSheet { get { return Sheet; } }
        public Range Cells { get { return Sheet.Cells; } }

        // "A2:A9" or "B3"
        public void Select(string address)
        {
            string[] ends = address.ToUpperInvariant().Split(':');
            int[] first = Cell(ends[0]), last = Cell(ends[ends.Length - 1]);
            // The selection is always one column wide, because the last cell's column is ignored;
            // Excel's selection spans every column between the two ends.
            Selection = new Range(Sheet, first[0], first[1], last[0] - first[0] + 1);
        }

        static int[] Cell(string name)
        {
            int column = 0, i = 0;
            for (; i < name.Length && char.IsLetter(name[i]); i++) column = column * 26 + name[i] - 'A' + 1;
            return new[] { int.Parse(name.Substring(i)), column };
        }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();
        public Range Cells { get { return new Range(this, 1, 1, 1048576); } }
    }

    public class Range
    {
        readonly Worksheet sheet;

        public Range(Worksheet sheet, int row, int column, int count)
        {
            this.sheet = sheet; Row = row; Column = column; Count = count;
        }

        public int Row { get; }
        public int Column { get; }
        public int Count { get; }
        /// <summary>
        /// Rows returns this same range, so its Count is the stub's row count; Excel's Rows gives a
        /// separate range of the range's rows.
        /// </summary>
        public Range Rows { get { return this; } }

        public Range this[int row, int column] { get { return new Range(sheet, Row + row - 1, Column + column - 1, 1); } }

        public object Value
        {
            get { object v; return sheet.Values.TryGetValue(Tuple.Create(Row, Column), out v) ? v : null; }
            set { if (value == null || value as string == "") sheet.Values.Remove(Tuple.Create(Row, Column)); else sheet.Values[Tuple.Create(Row, Column)] = value; }
        }

        public object Value2 { get { return Value; } }
        public object Text { get { return Value == null ? "" : Value.ToString(); } }
    }
}
