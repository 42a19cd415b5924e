// Stand-in for GemBox.ExcelLite, the spreadsheet library that FVExcelFile (XLS) names and no registry
// serves: only the members XLS calls. The reading and writing of .xls files is handed on to NPOI's
// HSSF. A number written reads back as a number (a double), text as text, and a cell never written
// reads null.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace GemBox.ExcelLite
{
    public class ExcelFile
    {
        readonly ExcelWorksheetCollection worksheets = new ExcelWorksheetCollection();

        public ExcelWorksheetCollection Worksheets
        {
            get { return worksheets; }
        }

        public void SaveXls(string fileName)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            for (int i = 0; i < worksheets.Count; i++)
            {
                ISheet sheet = book.CreateSheet(worksheets[i].Name);
                foreach (KeyValuePair<long, ExcelCell> pair in worksheets[i].Cells.Written)
                {
                    int r = (int)(pair.Key >> 16), c = (int)(pair.Key & 0xFFFF);
                    object value = pair.Value.Value;
                    if (value == null)
                        continue;
                    IRow row = sheet.GetRow(r) ?? sheet.CreateRow(r);
                    ICell cell = row.CreateCell(c);
                    if (value is string || value is char || value is bool)
                        cell.SetCellValue(value.ToString());
                    else
                        cell.SetCellValue(Convert.ToDouble(value));
                }
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                book.Write(fs);
            }
        }

        public void LoadXls(string fileName)
        {
            HSSFWorkbook book;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                book = new HSSFWorkbook(fs);
            }
            worksheets.Clear();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                ISheet sheet = book.GetSheetAt(i);
                ExcelWorksheet ws = worksheets.Add(sheet.SheetName);
                foreach (IRow row in sheet)
                {
                    foreach (ICell cell in row)
                    {
                        // Only numeric and string cells are loaded, so boolean and formula cells
                        // read null here, where GemBox gives a boolean cell's value as a bool.
                        if (cell.CellType == CellType.Numeric)
                            ws.Cells[cell.RowIndex, cell.ColumnIndex].Value = cell.NumericCellValue;
                        else if (cell.CellType == CellType.String)
                            ws.Cells[cell.RowIndex, cell.ColumnIndex].Value = cell.StringCellValue;
                    }
                }
            }
        }
    }

    public class ExcelWorksheetCollection
    {
        readonly List<ExcelWorksheet> sheets = new List<ExcelWorksheet>();

        public ExcelWorksheet Add(string name)
        {
            ExcelWorksheet ws = new ExcelWorksheet(name);
            sheets.Add(ws);
            return ws;
        }

        public ExcelWorksheet this[int index]
        {
            get { return sheets[index]; }
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        internal void Clear()
        {
            sheets.Clear();
        }
    }

    public class ExcelWorksheet
    {
        readonly string name;
        readonly ExcelCellCollection cells = new ExcelCellCollection();

        internal ExcelWorksheet(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public ExcelCellCollection Cells
        {
            get { return cells; }
        }
    }

    public class ExcelCellCollection
    {
        /// <summary>
        /// Keyed by row above column; a cell is made when it is first asked for.
        /// </summary>
        internal readonly Dictionary<long, ExcelCell> Written = new Dictionary<long, ExcelCell>();

        public ExcelCell this[int row, int column]
        {
            get
            {
                long key = (long)row << 16 | (uint)column;
                ExcelCell cell;
                if (!Written.TryGetValue(key, out cell))
                {
                    cell = new ExcelCell();
                    Written[key] = cell;
                }
                return cell;
            }
        }
    }

    public class ExcelCell
    {
        object value;

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
