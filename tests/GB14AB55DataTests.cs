/*
 * Runs BuildGBBEW on the database and checks the GB14AB55 table it answers, covering the date
 * bounds, the decoded text and a failed connection. Query supplies only the UI row with the two
 * date strings. The connection string reaches only the client in proxy, while OracleDB gets an
 * empty connection.
 */
namespace WPFExcelReport.Tests
{
    using System.Data;
    using System.Data.OracleClient;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// The query, as btnQuery_Click runs it, against the database that stubs/startdb.sh loads.
    /// </summary>
    public class GB14AB55DataTests
    {
        private const string Database = "Host=localhost;Username=intex;Password=intex;Database=intex";

        private static DataSet Query(string connectionString, string fromDate, string endDate)
        {
            GB14AB55Data data = new GB14AB55Data();
            data.OracleDB = new OracleConnection();
            data.proxy = new IntexReptServBLClient(connectionString);
            DataTable tableUI = new DataTable("TableUI");
            tableUI.Columns.Add("FROMDATE", typeof(string));
            tableUI.Columns.Add("ENDDATE", typeof(string));
            // The row is never added to tableUI; it only takes that table's FROMDATE and ENDDATE
            // columns.
            DataRow dwUI = tableUI.NewRow();
            dwUI["FROMDATE"] = fromDate;
            dwUI["ENDDATE"] = endDate;
            return data.BuildGBBEW(dwUI);
        }

        [Fact]
        public void RangeKeepsItsRowsGroupedWithTheirTextDecoded()
        {
            // An empty filter keeps every row, and sorting on BUCHDAT makes the order independent
            // of the database.
            DataRow[] rows = Query(Database, "20240108", "20240115").Tables["GB14AB55"].Select("", "BUCHDAT");

            // Both bounds are inclusive: the range 20240108 to 20240115 must yield rows dated
            // exactly on each.
            Assert.Equal(new[] { "20240108", "20240115" }, rows.Select(row => row["BUCHDAT"]));
            // The weight must arrive boxed as a decimal, since a boxed double 150.5 is not equal
            // to 150.5m.
            Assert.Equal(new object[] { "棉纱", "精梳棉纱40支", "本白", 150.5m }, new[] { "GSHANDLNR", "GSGARNBEZ", "GSCBEZ", "WEI" }.Select(name => rows[0][name]));
        }

        /// <summary>
        /// A blank string, as GetDate gives for an empty picker, must drop that bound; with both
        /// blank all four rows come back.
        /// </summary>
        [Theory]
        [InlineData("", "", 4)]
        [InlineData("20240203", "", 2)]
        [InlineData("", "20240115", 2)]
        public void BlankDateLeavesThatSideOpen(string fromDate, string endDate, int count)
        {
            Assert.Equal(count, Query(Database, fromDate, endDate).Tables["GB14AB55"].Rows.Count);
        }

        [Fact]
        public void FailedQueryGivesAnEmptySet()
        {
            // Nothing listens on port 1, and the test requires a DataSet without tables rather
            // than an exception.
            Assert.Empty(Query(Database + ";Port=1", "", "").Tables);
        }
    }
}
