// Stand-in for the report service's client and its server, which runs the SQL it is sent on the
// company's Oracle database; neither can be had here. This one runs the SQL on PostgreSQL.
namespace WPFExcelReport
{
    using System.Data;
    using System.Text.RegularExpressions;
    using Npgsql;

    public class IntexReptServBLClient
    {
        private readonly string connectionString;

        public IntexReptServBLClient(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Runs the SQL and answers its rows as Oracle would: an empty string literal is NULL, and the
        /// column names are in upper case.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        public DataSet GetDataSet(string sql)
        {
            sql = Regex.Replace(sql, "'(?:[^']|'')*'", m => m.Value == "''" ? "NULL" : m.Value);
            DataSet set = new DataSet();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, connectionString))
            {
                adapter.Fill(set);
            }
            foreach (DataTable table in set.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    column.ColumnName = column.ColumnName.ToUpperInvariant();
                }
            }
            return set;
        }
    }
}
