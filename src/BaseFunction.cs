namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Windows.Controls;
    using ExcelX.ExcelLib;

    /// <summary>
    /// The base of a document's data class: the database, the report service and Excel.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;

        public IntexReptServBLClient proxy;

        public ExcelAgent exAgent;

        public string ABPOS;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFunction"/> class.
        /// </summary>
        public BaseFunction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFunction"/> class, with Excel.
        /// </summary>
        /// <param name="DicGlobalPara">The dic global para.</param>
        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// Hands the command's SQL to the report service and returns the DataSet that it answers.
        /// </summary>
        /// <param name="command">The command.</param>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            return proxy.GetDataSet(command.CommandText);
        }

        /// <summary>
        /// Gets the date picked in the DatePicker as yyyyMMdd, the form of BUCHDAT, or "" when none is picked.
        /// </summary>
        /// <param name="sender">The DatePicker.</param>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }
    }
}
