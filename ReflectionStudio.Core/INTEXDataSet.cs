namespace ReflectionStudio.Core.Database
{
    using System.Data;

    /// <summary>
    /// The DataSet that a document's grid is bound to; queries merge their results into it.
    /// </summary>
    public class INTEXDataSet : DataSet
    {
    }
}
