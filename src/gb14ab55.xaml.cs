/*
 * Queries summed WEIGHT from yarn_stock_consumption for a BUCHDAT range picked in the window,
 * shows the rows in a grid and writes them to an Excel sheet. SetUp must run first: it takes the
 * Oracle connection and service proxy from the parameter dictionary and hands them to the
 * GB14AB55Data instance that every query goes through. The two date pickers fill string fields,
 * which btnQuery_Click copies into the dwUI row; BuildGBBEW passes that row to GetRawData, and the
 * result is merged into the shared setUI resource and bound to MasterDg. GenerateReport later
 * hands that same setUI to GB14AB55Report, so a report holds whatever the last query loaded,
 * written through the Excel agent of a second GB14AB55Data.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OracleClient;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using ExcelX.ExcelLib;
    using ReflectionStudio.Components.UserControls;
    using ReflectionStudio.Core.Database;
    using ReflectionStudio.Core.Events;
    using ReflectionStudio.Core.Helpers;

    public partial class GB14AB55 : DocumentBase
    {
        public OracleConnection OracleDB;

        public IntexReptServBLClient proxy;

        private Dictionary<string, object> dicParamater;

        private GB14AB55Data m_Data;

        private GB14AB55Data m_DataX;

        public DataSet setResult;

        private DataRow dwUI;

        private GB14AB55Report m_rpt;

        private bool flagRegenerateLastMonthData;

        private ExcelAgent m_exAgent;

        private DataTable tableUI;

        private string LASTINVDATE;

        private DatePicker dateChooser;

        public INTEXDataSet setUI
        {
            get
            {
                // TryFindResource returns null when no resource has that key, and the cast then
                // yields null rather than throwing, so callers fail later, at setUI.Clear or
                // Merge.
                return (INTEXDataSet)TryFindResource("iNTEXDataSet");
            }
        }

        private int ThreadCount = 0;

        private int finishedcount = 0;

        private int totalrecord = 0;

        /// <summary>
        /// Replaced in SetUp by a command created on OracleDB; this initial instance is only a
        /// placeholder until then.
        /// </summary>
        public OracleCommand orlReadCommand = new OracleCommand();

        private DataSet setANINFOR = new DataSet();
        private string frominspectiondate = "";
        private string endinspectiondate = "";

        public GB14AB55()
        {
            InitializeComponent();
            Name = "纱线消耗表";
            Title = "纱线消耗表";
        }

        /// <summary>
        /// Order matters here: OracleDB and proxy must be read from the dictionary before m_Data is
        /// given them, since every query in GetRawData builds its command from m_Data.OracleDB. A
        /// missing "OracleDB" or "proxy" key throws KeyNotFoundException, which is logged, and
        /// setup stops part way.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();
                this.dicParamater = dicParamater;
                OracleDB = (OracleConnection)dicParamater["OracleDB"];
                proxy = (IntexReptServBLClient)dicParamater["proxy"];
                orlReadCommand = OracleDB.CreateCommand();
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

                m_Data = new GB14AB55Data();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = proxy;
                tableUI = new DataTable("TableUI");
                tableUI.Columns.Add("ARTICLE", typeof(string));
                tableUI.Columns.Add("LOT", typeof(string));
                tableUI.Columns.Add("FKRS", typeof(string));
                tableUI.Columns.Add("FLFD", typeof(string));
                tableUI.Columns.Add("FPOS", typeof(string));
                tableUI.Columns.Add("FROMDATE", typeof(string));
                tableUI.Columns.Add("ENDDATE", typeof(string));

                // dwUI is created from tableUI's schema but never added to it; it only carries the
                // FROMDATE and ENDDATE strings to the data layer.
                dwUI = tableUI.NewRow();

                flagRegenerateLastMonthData = false;
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                finishedcount = 0;
                // Clearing and accepting changes empties every table in the shared dataset before
                // the merge, so rows from an earlier query do not pile up with the new ones.
                setUI.Clear();
                setUI.AcceptChanges();

                // Both bounds are copied on every query, so a picker that was never set passes an
                // empty string and GetRawData drops that bound.
                dwUI["FROMDATE"] = frominspectiondate;
                dwUI["ENDDATE"] = endinspectiondate;
                using (new LongOperation(this, "读取符合条件的记录"))
                {
                    // A failed query is logged and reported as 查询失败 in the status, and BuildGBBEW
                    // returns an empty set.
                    setResult = m_Data.BuildGBBEW(dwUI);
                    setUI.Merge(setResult);
                    // The grid binds only to the GB14AB55 table, the name GetRawData gives to the
                    // first result table.
                    MasterDg.DataContext = setUI.Tables["GB14AB55"];
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dateChooser = (DatePicker)FindName("DateChooser");

                // Replaces the row made in SetUp with a fresh one from the same schema;
                // btnQuery_Click fills both date columns each time, so nothing set earlier is
                // needed.
                dwUI = tableUI.NewRow();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            DataRowView thisRow = null;

            try
            {

                // If sender is not an ItemsControl, IC is null and the next line throws
                // NullReferenceException, which is only logged.
                ItemsControl IC = sender as ItemsControl;

                ICollectionView view = CollectionViewSource.GetDefaultView(IC.ItemsSource);

                if (e.AddedItems.Count > 0)
                {
                    // Only the first newly selected row is taken; with nothing added, thisRow
                    // stays null.
                    thisRow = e.AddedItems[0] as DataRowView;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string PrintType = "JustExcel";
                GenerateReport(PrintType);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Builds the report from what setUI currently holds, so btnQuery_Click must have run first
        /// for it to contain data.
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            Process[] ps = Process.GetProcessesByName("EXCEL"); 
            using (new LongOperation(this, "读取符合条件的记录"))
            {

               
                // Built with the parameter dictionary so that it carries an exAgent; its Excel
                // application is hidden and the same agent is handed to the report, so both
                // objects drive one workbook session.
                m_DataX = new GB14AB55Data(dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;

                m_rpt = new GB14AB55Report(dicParamater);
                m_rpt.dsSource = setUI;
                m_rpt.PrintType = PrintType;
                m_rpt.exAgent = m_DataX.exAgent;

                // PrintType is set on the report separately; the argument passed here is always
                // "EXCEL".
                m_rpt.WriteExcelReport("EXCEL");
            }


        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
        }

        private void FROM_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Cleared before GetDate so that if GetDate throws, the field stays empty and the
                // query runs with no lower bound instead of keeping the previous date.
                frominspectiondate = "";
                frominspectiondate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }
        private void END_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same reset as the from-date handler: a failed GetDate leaves no upper bound.
                endinspectiondate = "";
                endinspectiondate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            // The flag is true only while btnQuery_Click runs synchronously and is reset right
            // after, so it is never left set for a later query.
            flagRegenerateLastMonthData = true;
            btnQuery_Click(null, null);
            flagRegenerateLastMonthData = false;
        }
    }
}

namespace WPFExcelReport
{
    using System;
    using System.Data;
    using System.Data.OracleClient;
    using ReflectionStudio.Core.Events;

    public class GB14AB55Data : BaseFunction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GB14AB55Data"/> class.
        /// </summary>
        public GB14AB55Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GB14AB55Data"/> class.
        /// </summary>
        /// <param name="DicGlobalPara">The dic global para.</param>
        public GB14AB55Data(System.Collections.Generic.Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {
        }

        /// <summary>
        /// Returns a new dataset holding the re-decoded GB14AB55 table, or an empty dataset when
        /// the proxy returns no tables; errors are logged and rethrown to BuildGBBEW.
        /// </summary>
        public DataSet GetRawData(DataRow dwABPOS)
        {
            DataSet setResult = new DataSet();
            DataSet setEndItem = new DataSet();
            DataSet setSTATQTY = new DataSet();
            DataSet setORTA = new DataSet();
            DataTable dt = null;
            // Single quotes are doubled because the dates are spliced straight into the SQL text
            // as string literals.
            string FROMDATE = dwABPOS["FROMDATE"].ToString().Trim().Replace("'", "''");
            string ENDDATE = dwABPOS["ENDDATE"].ToString().Trim().Replace("'", "''");
            try
            {
                OracleCommand objCommand = OracleDB.CreateCommand();
                string strValue;

                // Each "or '<date>' is null" clause turns a bound off when its date is empty:
                // Oracle treats the empty literal '' as NULL, so with FROMDATE empty the first
                // condition holds for every row and only ENDDATE filters.
                objCommand.CommandText = @" select A.GPEINDAT,A.GSART,A.GSHANDLNR,A.GSGARNBEZ,  A.GSCFARBE,A.GSCBEZ,A.GABBUCHDAT,SUM(A.WEIGHT) AS WEI,A.ORDERNO,A.ARTICLE,  A.D,A.BUCHDAT   from yarn_stock_consumption a where " +
                "(a.BUCHDAT >= '" + FROMDATE + "' or  '" + FROMDATE + "' is null) " +
                "  AND (a.BUCHDAT <= '" + ENDDATE + "'  or  '" + ENDDATE + "' is null) " +
                "  GROUP BY A.GPEINDAT,A.GSART,A.GSHANDLNR,A.GSGARNBEZ,  A.GSCFARBE,A.GSCBEZ,A.GABBUCHDAT,A.ORDERNO,A.ARTICLE,  A.D,A.BUCHDAT ";

                setResult = Connect2Proxy(objCommand);

                if (setResult.Tables.Count > 0)
                {
                    dt = setResult.Tables[0];
                    // The first table is renamed so the grid binding and FillInExcelData can find
                    // it by the name GB14AB55.
                    dt.TableName = "GB14AB55";

                    foreach (DataTable dt1 in setResult.Tables)
                    {
                        foreach (DataRow tempdr in setResult.Tables["GB14AB55"].Rows)
                        {
                            strValue = "GSHANDLNR";
                            // The text comes back with each byte held as one char; encoding it as
                            // ISO-8859-1 recovers those bytes one-to-one, and decoding them as
                            // GB2312 rebuilds the Chinese text. GSGARNBEZ and GSCBEZ below go
                            // through the same steps.
                            byte[] b_handleno = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(tempdr[strValue].ToString());
                            string s_handleno = System.Text.Encoding.GetEncoding("gb2312").GetString(b_handleno);
                            tempdr[strValue] = s_handleno;

                            strValue = "GSGARNBEZ";
                            byte[] b_description = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(tempdr[strValue].ToString());
                            string s_description = System.Text.Encoding.GetEncoding("gb2312").GetString(b_description);
                            tempdr[strValue] = s_description;

                            strValue = "GSCBEZ";
                            byte[] b_GSCBEZ = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(tempdr[strValue].ToString());
                            string s_GSCBEZ = System.Text.Encoding.GetEncoding("gb2312").GetString(b_GSCBEZ);
                            tempdr[strValue] = s_GSCBEZ;

                        }

                    }
                    // Merging into a separate dataset means the caller gets a copy of the tables,
                    // renamed table included.
                    setORTA.Merge(setResult);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                throw;
            }
            return setORTA;
        }

        /// <summary>
        /// Wraps GetRawData with Start and End status events; on failure it logs, reports the
        /// failure in the status and returns the still-empty setResult instead of throwing.
        /// </summary>
        public DataSet BuildGBBEW(DataRow dwUI)
        {
            string status = "查询完成";
            DataSet setResult = new DataSet();

            DataSet setAllData = new DataSet();

            try
            {

                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.Start);

                setAllData = GetRawData(dwUI);

                setResult.Merge(setAllData);

                EventDispatcher.Instance.RaiseStatus(status, StatusEventType.End);
            }
            catch (Exception e)
            {
                Tracer.Error(ABPOS + e.StackTrace, e);
                EventDispatcher.Instance.RaiseStatus("查询失败", StatusEventType.End);
            }

            return setResult;
        }

    }
}

namespace WPFExcelReport
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using ExcelX.ExcelLib;
    using ReflectionStudio.Core.Events;

    public class GB14AB55Report : BaseReport
    {
        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";
        private string sheetName = "";

        string Standard = "GB14AB55";

        string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELStandard.xls";

        /// <summary>
        /// Initializes a new instance of the <see cref="GB14AB55Report"/> class.
        /// </summary>
        public GB14AB55Report()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GB14AB55Report"/> class.
        /// </summary>
        /// <param name="dicParamater">The dic paramater.</param>
        public GB14AB55Report(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            // Both keys must exist in the dictionary or the indexer throws KeyNotFoundException;
            // strExcelFile is then overwritten with a fixed path and is set again in
            // WriteExcelReport.
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            strExcelFile = "ZENVAREL\\ZENVARELStandard.xls";
            // The order of this list is the order of the Excel columns: with yStart 1, GPEINDAT
            // goes to column 1 and BUCHDAT to column 12. Every name must be a column of the
            // GB14AB55 table, or dr[key] throws in FillInExcelData.
            columns.Add("GPEINDAT");
            columns.Add("GSART");
            columns.Add("GSHANDLNR");
            columns.Add("GSGARNBEZ");
            columns.Add("GSCFARBE");
            columns.Add("GSCBEZ");
            columns.Add("GABBUCHDAT");
            columns.Add("WEI");
            columns.Add("ORDERNO");
            columns.Add("ARTICLE");
            columns.Add("D");
            columns.Add("BUCHDAT");
        }

        /// <summary>
        /// Fills the in excel data.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="setSoruce">The Soruce.</param>
        /// <param name="xStart">The x start.</param>
        /// <param name="yStart">The y start.</param>
        public void FillInExcelData(ArrayList columns, DataSet setSoruce, int xStart = 2, int yStart = 1)
        {
            try
            {
                // X steps once per data row and Y once per column, restarting at yStart for every
                // row; called with (4, 1), the first row fills cells (4,1) to (4,12) and the
                // second row starts at (5,1).
                int X = xStart;
                int Y = yStart;
                
                // If the dataset has no GB14AB55 table, dt is null and the loop throws
                // NullReferenceException, which is logged and rethrown.
                DataTable dt = setSoruce.Tables["GB14AB55"];
                foreach (DataRow dr in dt.Rows)
                {
                    Y = yStart;
                    foreach (string key in columns)
                    {
                        exAgent.SetCellValue(X, Y, dr[key].ToString(), false);
                        Y++;
                    }

                    X++;
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
                throw;
            }
        }

        #region HideNullRows
        /// <summary>
        /// Scans rows 5 to 26 and hides each row whose trimmed value over columns 6 to 7 is
        /// anything other than "0"; count tallies the hidden rows.
        /// </summary>
        private void HideNullRows()
        {
            int count;//统计隐藏行总数
            int startrow, struc, aixx, endrow, endcol;

            try
            {
                count = 0;
                startrow = 1;
                struc = 1;
                object test = exAgent.GetCellValue(1, 1);
                startrow = 5;
                endrow = 26;
                aixx = 6;
                endcol = 7;

                for (int i = startrow; i <= endrow; i++)
                {
                    test = exAgent.GetRangeValue(i, i, aixx, endcol).Trim();
                    if (((string)test) != "0")
                    {
                        count = count + 1;
                        exAgent.HideRows(i, aixx, i, endcol);
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }
        #endregion
        /// <summary>
        /// Writes the excel report.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        public override void WriteExcelReport(string fileType)
        {
            string planningPath = "";
            string sheetName = "";
            string table = "GB14AB55";
            strExcelFile = "ZENVAREL\\ZENVARELPlanningReport.xls";
            string sourcePath = "C:\\intex.w\\Report\\" + strExcelFile;

            // Opens the template workbook from the fixed report folder; CreateNewSheet then places
            // the new sheet in the planning workbook named by planningPath.
            exAgent.Open(sourcePath);
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;

            string rptDate = DateTime.Now.ToString("yyyyMMdd");

            // The workbook name changes once a day, while the sheet name is the current short time
            // with colons removed, so "14:05" gives sheet "1405"; two reports within the same
            // minute produce the same sheet name.
            planningPath = "Planning\\纱线消耗表" + rptDate + ".xls";
            sheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            exAgent.CreateNewSheet(planningPath, table, sheetName, "", "");

            // Data starts at row 4, column 1, so the template's header rows above it are left
            // untouched.
            FillInExcelData(columns, dsSource, 4, 1);

            // The base class finishes the output for fileType after every cell has been written.
            base.WriteExcelReport(fileType);
        }

    }
}
