/*
 * Paints an alarm sample as a row of nine status boxes followed by its action text, on top of the
 * normal text-box cell rendering. Each box is outlined in black and filled red when its flag in
 * the AlarmSample is set. Cells holding anything else paint as plain text cells. Box positions are
 * fixed pixel offsets from the cell's top-left corner, so they do not follow column width or font
 * size.
 */
using System.Drawing;
using System.Windows.Forms;

using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews
{
    public class DataGridViewAlarmChannelCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paint runs first so that the boxes and text are drawn over the standard
            // background and formatted value.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (value != null && value is AlarmSample)
            {
                Point lPoint = cellBounds.Location;
                // Boxes are 15 by 15 pixels, 3 pixels below the cell top, and the first box starts
                // 18 pixels in.
                ushort lSizeRect = 15;
                Size lSize = new Size(lSizeRect, lSizeRect);
                int lPointY = lPoint.Y + 3;
                int lPointX = lPoint.X + 18;
                Rectangle lPauseRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                // Each next X is the previous X plus the box width plus a gap. For example, the
                // second box starts at 18 + 15 + 40 = 73 and the third at 73 + 55 = 128.
                lPointX = lPointX + lSizeRect + 40;
                Rectangle lOutputRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 40;
                Rectangle lSysErrorRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 5;
                Rectangle lSelfTestRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 5;
                Rectangle lExternalPower = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 5;
                Rectangle lConfigurationRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 35;
                Rectangle lMemoryLimitReachRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 50;
                Rectangle lChecksumErrorRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                lPointX = lPointX + lSizeRect + 50;
                Rectangle lDigitalInputErrorRec = new Rectangle(new Point(lPointX, lPointY), lSize);
                // After the ninth box, which starts at 368, X moves on to 368 + 15 + 25 = 408, the
                // left edge of the action text.
                lPointX = lPointX + lSizeRect + 25;

                // Outlines are always drawn, so unset flags show as empty boxes.
                graphics.DrawRectangle(Pens.Black, lPauseRec);
                graphics.DrawRectangle(Pens.Black, lOutputRec);
                graphics.DrawRectangle(Pens.Black, lSysErrorRec);
                graphics.DrawRectangle(Pens.Black, lSelfTestRec);
                graphics.DrawRectangle(Pens.Black, lExternalPower);
                graphics.DrawRectangle(Pens.Black, lConfigurationRec);
                graphics.DrawRectangle(Pens.Black, lMemoryLimitReachRec);
                graphics.DrawRectangle(Pens.Black, lChecksumErrorRec);
                graphics.DrawRectangle(Pens.Black, lDigitalInputErrorRec);

                AlarmSample alarmSample = value as AlarmSample;
                // The brush is made from the cell's fore color and disposed right after drawing.
                // The text is limited to a 250 by 15 rectangle.
                using (SolidBrush lTextBrush = new SolidBrush(cellStyle.ForeColor))
                    graphics.DrawString(alarmSample.ActionText, cellStyle.Font, lTextBrush, new RectangleF(lPointX, lPointY, 250, 15));

                if (alarmSample.AudioAlarmActive)
                    graphics.FillRectangle(Brushes.Red, lPauseRec);
                if (alarmSample.AlarmOutputActive) 
                    graphics.FillRectangle(Brushes.Red, lOutputRec);
                // The four boxes from measurement error to configuration error fill only while
                // SystemError is set, even if their own flags are on.
                if (alarmSample.SystemError)
                {
                    if (alarmSample.MeasurementError)
                        graphics.FillRectangle(Brushes.Red, lSysErrorRec);
                    if (alarmSample.SelfTestError)
                        graphics.FillRectangle(Brushes.Red, lSelfTestRec);
                    if (alarmSample.ExternalPowerLost)
                        graphics.FillRectangle(Brushes.Red, lExternalPower);
                    if (alarmSample.ConfigurationError)
                        graphics.FillRectangle(Brushes.Red, lConfigurationRec);
                }
                if (alarmSample.MemoryLimitReached)
                    graphics.FillRectangle(Brushes.Red, lMemoryLimitReachRec);
                if (alarmSample.RTCError)
                    graphics.FillRectangle(Brushes.Red, lChecksumErrorRec);
                if (alarmSample.EnableSignalActive)
                    graphics.FillRectangle(Brushes.Red, lDigitalInputErrorRec);
            }
        }
    }
}
