/*
 * Code-behind for a user control that turns a CommonModel into a read-only, virtualized WPF
 * DataGrid inside mainPnl. Callers set the header brushes and then call Render. Render builds a
 * header style from those brushes and wraps the model's data and header in a CellProvider that
 * feeds an asynchronous virtualizing collection. It then adds one grid column per header column.
 * Time and channel columns become template columns whose cell panels bind their DataContext to the
 * row value under the column's property name, and each Render call replaces the previous grid.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.Views
{
    /// <summary>
    /// Логика взаимодействия для RecordDataGrid.xaml
    /// </summary>
    public partial class RecordDataGrid : UserControl
    {
        /// <summary>
        /// Данные грида
        /// </summary>
        private CommonModel dataOfDataGrid;

        /// <summary>
        /// Свойство доступа к данным
        /// </summary>
        public CommonModel DataOfDataGrid
        {
            get { return dataOfDataGrid; }
        }

        /// <summary>
        /// DataGrid
        /// </summary>
        DataGrid dataGrid;

        /// <summary>
        /// Read only when Render builds the header style, so a change shows up only on the next
        /// Render; the foreground brush also draws the header dividers.
        /// </summary>
        public Brush HeaderForeground { get; set; }
        public Brush HeaderBackground { get; set; }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RecordDataGrid()
        {
            InitializeComponent();

            // Defaults that apply when the caller sets no brushes before Render.
            HeaderBackground = Brushes.White;
            HeaderForeground = Brushes.Black;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataOfDataGrid">Данные грида</param>
        public RecordDataGrid(CommonModel dataOfDataGrid)
        {
            InitializeComponent();

            HeaderBackground = Brushes.White;
            HeaderForeground = Brushes.Black;

            // This constructor is how a model reaches the control, because the field has no setter
            // here; with the parameterless constructor, Render finds null and builds nothing.
            this.dataOfDataGrid = dataOfDataGrid;
        }

        /// <summary>
        /// построить грид
        /// </summary>
        public void Render()
        {
            // With no model, nothing is cleared or built, so any earlier grid stays on screen.
            if (DataOfDataGrid != null)
            {
                // Clears the panel first so that repeated Render calls replace the grid instead of
                // stacking a new one under the old.
                mainPnl.Children.Clear();

                // The border uses the foreground brush on the right edge only, which draws a
                // 1-pixel divider after each header cell.
                var style = new Style();
                style.TargetType = new DataGridColumnHeader().GetType();
                style.Setters.Add(new Setter(DataGridColumnHeader.BackgroundProperty, HeaderBackground));
                style.Setters.Add(new Setter(DataGridColumnHeader.ForegroundProperty, HeaderForeground));
                style.Setters.Add(new Setter(DataGridColumnHeader.PaddingProperty, new Thickness(3)));
                style.Setters.Add(new Setter(DataGridColumnHeader.BorderBrushProperty, HeaderForeground));
                style.Setters.Add(new Setter(DataGridColumnHeader.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));

                AsyncVirtualizingCollection<IDictionary<string, object>> records;
                // Rows are string-keyed dictionaries loaded on demand through CellProvider, which
                // is built from the model's data and header.
                CellProvider cp = new CellProvider(DataOfDataGrid.Data, DataOfDataGrid.Header);
                records = new AsyncVirtualizingCollection<IDictionary<string, object>>(cp, 500, 60000);

                // AutoGenerateColumns is off, so only the columns added below appear.
                // FrozenColumnCount 1 keeps the first added column fixed during horizontal
                // scrolling, and row and column virtualization build only the visible cells.
                dataGrid = new DataGrid
                {
                    Background = new SolidColorBrush(Color.FromRgb(120, 161, 205)),
                    HeadersVisibility = DataGridHeadersVisibility.Column,
                    IsReadOnly = true,
                    CanUserReorderColumns = true,
                    EnableColumnVirtualization = true,
                    EnableRowVirtualization = true,
                    BorderThickness = new Thickness(0),
                    AutoGenerateColumns = false,
                    ColumnHeaderStyle = style,
                    SelectionMode = DataGridSelectionMode.Single,
                    ItemsSource = records,
                    RowHeaderWidth = 0,
                    FrozenColumnCount = 1,
                };

                // Columns follow header order; a column that is neither a DateTimeColumn nor a
                // Channel gets no grid column at all.
                foreach (ColumnDataGrid column in DataOfDataGrid.Header.Device.Columns)
                {
                    if (column is DateTimeColumn) // если DateTimeColumn (время)
                    {
                        var dt = new DataTemplate();
                        var textBlockFactory = new FrameworkElementFactory(typeof(DateTimePnl));

                        // The panel's DataContext is bound to the row value named by
                        // PropertyNameColumn, so DateTimePnl sees only that cell's value.
                        textBlockFactory.SetBinding(DataContextProperty, new System.Windows.Data.Binding(column.PropertyNameColumn));
                        dt.VisualTree = textBlockFactory;

                        // The header is plain text showing the property name, with no header
                        // template.
                        dataGrid.Columns.Add(new DataGridTemplateColumn() { Header = column.PropertyNameColumn, CellTemplate = dt, MinWidth=70 });

                    }
                    else if (column is Channel)
                    {
                        DataGridTemplateColumn gridColumn = new DataGridTemplateColumn();
                        DataTemplate CellTemplate = new DataTemplate();
                        DataTemplate HeaderTemplate = new DataTemplate();

                        // If a channel matched both this check and the alarm check, the alarm
                        // block runs second and its templates would replace these.
                        if (column is BinaryChannel || column is AnalogChannel)
                        {
                            var textBlockFactory = new FrameworkElementFactory(typeof(ChannelCellPnl));
                            textBlockFactory.SetBinding(DataContextProperty, new System.Windows.Data.Binding(column.PropertyNameColumn));
                            CellTemplate.VisualTree = textBlockFactory;

                            var textHeaderBlockFactory = new FrameworkElementFactory(typeof(ChannelHeaderTemplate));
                            // SetValue rather than a binding gives the header the column
                            // definition itself as a fixed DataContext, not a row value.
                            textHeaderBlockFactory.SetValue(DataContextProperty, column);
                            HeaderTemplate.VisualTree = textHeaderBlockFactory;

                            gridColumn.HeaderTemplate = HeaderTemplate;
                            gridColumn.MinWidth = 70;
                            gridColumn.CellTemplate = CellTemplate;
                        }


                        if (column is AlarmChannel)
                        {
                            var textBlockFactory = new FrameworkElementFactory(typeof(AlarmChannelCellPnl));
                            textBlockFactory.SetBinding(DataContextProperty, new System.Windows.Data.Binding(column.PropertyNameColumn));
                            CellTemplate.VisualTree = textBlockFactory;

                            var textHeaderBlockFactory = new FrameworkElementFactory(typeof(AlarmChannelHeaderTemplate));
                            // Unlike the binary and analog header above, no DataContext is set on
                            // this header panel.
                            HeaderTemplate.VisualTree = textHeaderBlockFactory;

                            gridColumn.HeaderTemplate = HeaderTemplate;
                            gridColumn.MinWidth = 70;
                            gridColumn.CellTemplate = CellTemplate;
                        }

                        
                        // This runs for every Channel, including one that matched neither type
                        // check and so has no templates set.
                        dataGrid.Columns.Add(gridColumn);
                    }
                }

                mainPnl.Children.Add(dataGrid);
            }
        }
    }
}
