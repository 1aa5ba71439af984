/*
 * Turns a record's device columns and data rows into a list of CSV rows: one header row of column
 * names, then one row per data array. Averaged analog channels widen to avg/min/max triples and
 * special channels are left out. When a dot or comma separator is requested, the thread's culture
 * is swapped while the rows are built so that number text uses it, then put back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Melvitia.ReadWriteCsv;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;

namespace Melvitia.Record.RecordDataTypes.Calculate
{
    public static class ConvertRecordDataTypeToCSV
    {
        /// <summary>
        /// Selects the number format used while rows are built; system leaves the thread's culture
        /// untouched.
        /// </summary>
        public enum DecimalSeparator
        {
            system,
            dot,
            comma
        }

        public static List<CsvRow> Decode(CommonModel recordData, ConvertRecordDataTypeToCSV.DecimalSeparator decimalSeparator = DecimalSeparator.system)
        {
            bool flag = false;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            CultureInfo currentUiCulture = Thread.CurrentThread.CurrentUICulture;
            // Any value other than system (0) swaps the culture. The current language's specific
            // culture is cloned, and only its NumberFormat is replaced with the English or Czech
            // one.
            if (decimalSeparator != 0)
            {
                flag = true;
                CultureInfo createSpecificCulture = (CultureInfo)CultureInfo.CreateSpecificCulture(currentCulture.IetfLanguageTag).Clone();
                if (decimalSeparator == DecimalSeparator.dot)
                {
                    createSpecificCulture.NumberFormat = CultureInfo.CreateSpecificCulture("en").NumberFormat;
                }
                if (decimalSeparator == DecimalSeparator.comma)
                {
                    createSpecificCulture.NumberFormat = CultureInfo.CreateSpecificCulture("cs").NumberFormat;
                }
                // Setting the thread culture lets the number formatting below pick up the chosen
                // separator without passing a culture to each call.
                Thread.CurrentThread.CurrentCulture = createSpecificCulture;
                Thread.CurrentThread.CurrentUICulture = createSpecificCulture;
            }
            List<CsvRow> csvRowList = new List<CsvRow>();
            CsvRow csvRow1 = new CsvRow();
            // The header mirrors the data loop's column rules, so each data row has the same cell
            // count as this row.
            foreach (ColumnDataGrid column in recordData.Header.Device.Columns)
            {
                if (!(column is SpecialChannel))
                {
                    if (column is AnalogChannel && ((AnalogChannel)column).IsAverageValue)
                    {
                        csvRow1.Add(((AnalogChannel)column).ToStringIgnoreIsAverage() + " (avg)");
                        csvRow1.Add(((AnalogChannel)column).ToStringIgnoreIsAverage() + " (min)");
                        csvRow1.Add(((AnalogChannel)column).ToStringIgnoreIsAverage() + " (max)");
                    }
                    else
                    {
                        csvRow1.Add(column.ToString());
                    }
                }
            }
            // The header row always comes first, so an empty Data list still yields a one-row
            // result.
            csvRowList.Add(csvRow1);
            foreach (object[] datum in recordData.Data)
            {
                CsvRow csvRow2 = new CsvRow();
                // The date is taken from the first DateTimeCell anywhere in the row, and an empty
                // cell is written if the row has none.
                object obj = datum.FirstOrDefault(ch => ch is DateTimeCell);
                if (obj != null)
                {
                    csvRow2.Add(((DateTimeCell)obj).DateTime.ToString());
                }
                else
                {
                    csvRow2.Add(string.Empty);
                }
                // The loop starts at 1 because the date cell written above stands in for position
                // 0. Each data index is matched to the column at the same index.
                for (int index = 1; index < datum.Length; ++index)
                {
                    obj = datum[index];
                    ColumnDataGrid column = recordData.Header.Device.Columns[index];
                    if (!(column is SpecialChannel))
                    {
                        if (column is AnalogChannel && ((AnalogChannel)column).IsAverageValue)
                        {
                            // A missing or non-average sample still adds three empty cells. For
                            // example, columns [Date, A avg, B] give five header cells, and every
                            // row also gets five.
                            if (obj != null && obj is AnalogAverageSample)
                            {
                                AnalogAverageSample analogAverageSample = obj as AnalogAverageSample;
                                csvRow2.Add(analogAverageSample.ValueToString(3));
                                csvRow2.Add(analogAverageSample.MinValueToString(3));
                                csvRow2.Add(analogAverageSample.MaxValueToString(3));
                            }
                            else
                            {
                                csvRow2.Add(string.Empty);
                                csvRow2.Add(string.Empty);
                                csvRow2.Add(string.Empty);
                            }
                        }
                        else if (obj != null)
                        {
                            if (obj is AnalogSample)
                            {
                                csvRow2.Add((obj as AnalogSample).ValueToString(3));
                            }
                            else
                            {
                                csvRow2.Add(obj.ToString());
                            }
                        }
                        else
                        {
                            csvRow2.Add(string.Empty);
                        }
                    }
                }
                csvRowList.Add(csvRow2);
            }
            // The culture is restored only if it was swapped above.
            if (flag)
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                Thread.CurrentThread.CurrentUICulture = currentUiCulture;
            }
            return csvRowList;
        }
    }
}
