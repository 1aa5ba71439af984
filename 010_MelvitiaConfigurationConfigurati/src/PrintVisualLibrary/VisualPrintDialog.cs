using System;
using System.Windows.Controls;
using System.Windows.Media;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;

namespace Melvitia.Turtle.PrintVisualLibrary
{
    /// <summary>
    /// Prints a visual (a summary page) through the WPF print dialog; a failure is reported by LogMessageEvent,
    /// and UpdateGUIAction runs after printing so the printed view can lay itself out again.
    /// </summary>
    public class VisualPrintDialog
    {
        readonly Visual visual;

        public event LogMessageEventHandler LogMessageEvent;

        public Action UpdateGUIAction { get; set; }

        public VisualPrintDialog(Visual visual)
        {
            this.visual = visual;
        }

        public bool? ShowDialog()
        {
            bool? result = false;
            try
            {
                PrintDialog printDialog = new PrintDialog();
                result = printDialog.ShowDialog();
                if (result == true)
                {
                    printDialog.PrintVisual(visual, "Summary");
                }
            }
            catch (Exception ex)
            {
                LogMessageEvent?.Invoke(this, new LogMessageEventArgs(LogTypeEnum.Error, ex.Message, ex));
            }
            finally
            {
                UpdateGUIAction?.Invoke();
            }
            return result;
        }
    }
}
