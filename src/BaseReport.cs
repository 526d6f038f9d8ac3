namespace WPFExcelReport
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using ExcelX.ExcelLib;

    /// <summary>
    /// The base of a document's Excel report.
    /// </summary>
    public class BaseReport
    {
        /// <summary>
        /// The columns of the source table, in the order they go into the sheet.
        /// </summary>
        public ArrayList columns = new ArrayList();

        public DataSet dsSource;

        public string PrintType;

        public ExcelAgent exAgent;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReport"/> class.
        /// </summary>
        public BaseReport()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReport"/> class.
        /// </summary>
        /// <param name="dicParamater">The dic paramater.</param>
        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        /// <summary>
        /// Finishes the report: saves the workbook and, for PrintType "JustExcel", shows Excel.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        public virtual void WriteExcelReport(string fileType)
        {
            exAgent.Save();
            if (PrintType == "JustExcel")
            {
                exAgent._app.Visible = true;
            }
        }
    }
}
