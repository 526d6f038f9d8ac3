namespace ReflectionStudio.Components.UserControls
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>
    /// The user control that a report document derives from; the program shows it under its Title.
    /// </summary>
    public class DocumentBase : UserControl
    {
        public string Title { get; set; }

        /// <summary>
        /// Called by the program with the shared parameters before the document is shown.
        /// </summary>
        /// <param name="dicParamater">The shared parameters.</param>
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
