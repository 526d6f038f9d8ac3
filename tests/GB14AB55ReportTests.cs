/*
 * Writes a GB14AB55Report into today's planning workbook and reads its last sheet back with NPOI.
 * The first three rows must equal the template's header, and data rows follow in the report's
 * columns order, whatever order the source table has. Write deletes the workbook first, so only
 * the sheet from this call is checked.
 */
namespace WPFExcelReport.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using Xunit;

    /// <summary>
    /// The report, as GenerateReport joins it, into the day's planning workbook beside the program.
    /// </summary>
    public class GB14AB55ReportTests
    {
        private static readonly string Report = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report");

        /// <summary>
        /// The name ends in today's date as yyyyMMdd, read once when the class initializes.
        /// </summary>
        private static readonly string Workbook = Path.Combine(Report, "Planning", "纱线消耗表" + DateTime.Now.ToString("yyyyMMdd") + ".xls");

        private static GB14AB55Report Write(DataSet source)
        {
            // File.Delete does nothing when the file is absent, so the first run needs no setup.
            File.Delete(Workbook);
            Dictionary<string, object> dicParamater = new Dictionary<string, object> { { "Company", "ZENVAREL" }, { "ExcelFile", "" } };
            GB14AB55Report report = new GB14AB55Report(dicParamater);
            report.dsSource = source;
            report.PrintType = "JustExcel";
            // The two-argument BaseFunction constructor is the one that creates an ExcelAgent.
            report.exAgent = new GB14AB55Data(dicParamater).exAgent;
            report.WriteExcelReport("EXCEL");
            return report;
        }

        private static ISheet LastSheet(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                HSSFWorkbook workbook = new HSSFWorkbook(stream);
                // A new sheet is appended after any that the workbook already holds, so the last
                // sheet is the one just written.
                return workbook.GetSheetAt(workbook.NumberOfSheets - 1);
            }
        }

        private static IEnumerable<string> Text(ISheet sheet, int row)
        {
            // A missing row gives null, so two absent rows still compare equal.
            return sheet.GetRow(row) == null ? null : sheet.GetRow(row).Cells.Select(cell => cell.ToString());
        }

        private static void AssertTemplateHeader(ISheet sheet)
        {
            ISheet template = LastSheet(Path.Combine(Report, "ZENVAREL", "ZENVARELPlanningReport.xls"));
            // Rows 0 to 2 are Excel's rows 1 to 3, the template header.
            for (int row = 0; row < 3; row++)
            {
                Assert.Equal(Text(template, row), Text(sheet, row));
            }
        }

        [Fact]
        public void RowsGoBelowTheTemplateHeaderInTheReportsColumnOrder()
        {
            string[] names = new GB14AB55Report(new Dictionary<string, object> { { "Company", "" }, { "ExcelFile", "" } }).columns.Cast<string>().ToArray();
            string[] reversed = names.Reverse().ToArray();
            DataTable table = new DataTable("GB14AB55");
            // The columns are added in reverse, so copying by column position would show up
            // reversed in the sheet.
            foreach (string name in reversed)
            {
                table.Columns.Add(name);
            }
            table.Rows.Add(reversed.Select(name => name + "1").ToArray());
            table.Rows.Add(reversed.Select(name => name + "2").ToArray());
            DataSet source = new DataSet();
            source.Tables.Add(table);

            GB14AB55Report report = Write(source);

            ISheet sheet = LastSheet(Workbook);
            AssertTemplateHeader(sheet);
            // Zero-based row 3 is Excel row 4, the first below the header.
            Assert.Equal(names.Select(name => name + "1"), Text(sheet, 3));
            Assert.Equal(names.Select(name => name + "2"), Text(sheet, 4));
            // PrintType "JustExcel" makes WriteExcelReport show Excel after saving.
            Assert.True(report.exAgent._app.Visible);
        }

        [Fact]
        public void ReportBeforeAnyQueryIsNotSaved()
        {
            // A DataSet without tables must fail before Save, so no workbook is left behind.
            Assert.ThrowsAny<Exception>(() => Write(new DataSet()));

            Assert.False(File.Exists(Workbook));
        }
    }
}
