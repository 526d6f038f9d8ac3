namespace Labs.Filtering
{
    using System.Windows.Controls;

    /// <summary>
    /// The grid that a document shows its rows in.
    /// </summary>
    public class FilteringDataGrid : DataGrid
    {
    }
}
