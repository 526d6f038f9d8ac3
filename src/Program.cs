/*
 * Builds the parameters a document's SetUp reads: a database connection and a report-service
 * client, both from the configuration's connection strings, plus the company and the template
 * workbook. It then sets up the document and hosts it in a window above a status bar. Messages
 * raised through EventDispatcher.Instance land in the bar's TextBlock.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.OracleClient;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using ReflectionStudio.Core.Events;

    /// <summary>
    /// Starts the 纱线消耗表 document in a window, with the parameters that the shell hands a document.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment; without this attribute the first control created
        /// here throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            // The indexer gives null for a missing entry, so a configuration without it fails here
            // with a NullReferenceException.
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleDB"].ConnectionString);
            dicParamater["proxy"] = new IntexReptServBLClient(ConfigurationManager.ConnectionStrings["ReportService"].ConnectionString);
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = "ZENVAREL\\ZENVARELPlanningReport.xls";

            GB14AB55 document = new GB14AB55();
            document.SetUp(dicParamater);

            StatusBar status = new StatusBar();
            TextBlock message = new TextBlock();
            status.Items.Add(message);
            // The handler ignores the event type, so Start and End both overwrite the text.
            EventDispatcher.Instance.StatusChanged += (text, type) => message.Text = text;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(status, Dock.Bottom);
            panel.Children.Add(status);
            // A DockPanel's last child fills the space left over, so the document goes in after
            // the bottom-docked bar.
            panel.Children.Add(document);

            application.Run(new Window { Title = document.Title, Content = panel });
        }
    }
}
