// Stand-in for the Excel automation library and for Excel itself, which can't be had here: it works on
// .xls files with NPOI. The report folder C:\intex.w\Report\ is the folder Report beside the program,
// and a relative path lies in that folder.
namespace ExcelX.ExcelLib
{
    using System;
    using System.IO;
    using System.Text;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;

    public class ExcelAgent
    {
        /// <summary>
        /// Excel itself; the stand-in keeps only whether it is shown.
        /// </summary>
        public ExcelApplication _app = new ExcelApplication();

        public string Company;

        public string strExcelFile;

        private HSSFWorkbook template;

        private HSSFWorkbook workbook;

        private ISheet sheet;

        private string workbookPath;

        /// <summary>
        /// Opens the template workbook.
        /// </summary>
        public void Open(string path)
        {
            template = Read(MapPath(path));
        }

        /// <summary>
        /// Copies the template's sheet <paramref name="table"/> into the workbook at <paramref name="path"/>,
        /// opened where it exists, else new, under <paramref name="sheetName"/>; cells are written to it.
        /// The caller passes "" for the last two, which the stand-in does not use.
        /// </summary>
        public void CreateNewSheet(string path, string table, string sheetName, string option1, string option2)
        {
            workbookPath = MapPath(path);
            workbook = File.Exists(workbookPath) ? Read(workbookPath) : new HSSFWorkbook();
            ((HSSFSheet)template.GetSheet(table)).CopyTo(workbook, sheetName, true, true);
            sheet = workbook.GetSheet(sheetName);
            workbook.SetActiveSheet(workbook.GetSheetIndex(sheet));
        }

        /// <summary>
        /// Writes the text into the cell; row and column count from 1, as in Excel.
        /// </summary>
        public void SetCellValue(int row, int column, string value, bool option)
        {
            IRow cells = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            (cells.GetCell(column - 1) ?? cells.CreateCell(column - 1)).SetCellValue(value);
        }

        public object GetCellValue(int row, int column)
        {
            return GetRangeValue(row, row, column, column);
        }

        /// <summary>
        /// Gets the text of the cells in the range, joined.
        /// </summary>
        public string GetRangeValue(int startRow, int endRow, int startColumn, int endColumn)
        {
            StringBuilder text = new StringBuilder();
            for (int row = startRow; row <= endRow; row++)
            {
                IRow cells = sheet.GetRow(row - 1);
                for (int column = startColumn; cells != null && column <= endColumn; column++)
                {
                    text.Append(cells.GetCell(column - 1));
                }
            }
            return text.ToString();
        }

        public void HideRows(int startRow, int startColumn, int endRow, int endColumn)
        {
            for (int row = startRow; row <= endRow; row++)
            {
                (sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1)).ZeroHeight = true;
            }
        }

        /// <summary>
        /// Saves the workbook that the new sheet went into.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(workbookPath));
            using (FileStream stream = File.Create(workbookPath))
            {
                workbook.Write(stream);
            }
        }

        private static HSSFWorkbook Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new HSSFWorkbook(stream);
            }
        }

        private static string MapPath(string path)
        {
            const string reportFolder = @"C:\intex.w\Report\";
            if (path.StartsWith(reportFolder, StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(reportFolder.Length);
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report", path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    public class ExcelApplication
    {
        public bool Visible;
    }
}
