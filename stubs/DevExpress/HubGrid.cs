// Stand-in of DevExpress WPF (DevExpress.Xpf.Grid, DevExpress.Mvvm.UI.Interactivity, DevExpress.XtraPrinting):
// the grid types and members the HUB pages name. The grid shows the rows of its items source in a WPF
// DataGrid with the declared columns (by field name, hidden when not visible, through a cell template whose
// cells bind Value); the row the user picks is its CurrentItem and SelectedItems; the view exports the
// visible columns and rows to an .xlsx file through ClosedXML.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ClosedXML.Excel;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/grid", "dxg")]

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode { None, Row, MultipleRow, Cell }

    public enum AutoGenerateColumnsMode { None, AddNew, KeepOld, RemoveOld }

    public class GridColumn : Control
    {
        public string FieldName { get; set; }
        public object Header { get; set; }
        public bool Visible { get; set; } = true;
        public DataTemplate CellTemplate { get; set; }

        internal DataGridColumn Shown()
        {
            DataGridColumn column = CellTemplate == null
                ? new DataGridTextColumn { Binding = new Binding(FieldName) }
                : new TemplateColumn { Column = this, CellTemplate = CellTemplate };
            column.Header = Title;
            column.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            return column;
        }

        // The column's title on screen and in the export: its header, else its field name.
        internal object Title => Header ?? FieldName;

        internal object Value(object row) => TypeDescriptor.GetProperties(row)[FieldName]?.GetValue(row);
    }

    // A cell of a templated column: its template is bound to the cell's data (Value).
    internal class TemplateColumn : DataGridTemplateColumn
    {
        public GridColumn Column { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem) =>
            new ContentPresenter { ContentTemplate = CellTemplate, Content = new GridCellData { Value = Column.Value(dataItem) } };
    }

    public class GridCellData
    {
        public object Value { get; set; }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn> { }

    public class DataViewBase : Control
    {
        public bool AllowEditing { get; set; } = true;
        internal GridControl Grid { get; set; }

        public void ExportToXlsx(string filePath) => ExportToXlsx(filePath, null);

        public void ExportToXlsx(string filePath, DevExpress.XtraPrinting.XlsxExportOptions options)
        {
            var columns = Grid.Columns.Where(c => c.Visible).ToList();
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add(options?.SheetName ?? "Sheet1");
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].Title.ToString();
                    int r = 2;
                    foreach (object row in Grid.Rows)
                    {
                        object value = columns[c].Value(row);
                        sheet.Cell(r++, c + 1).Value = options?.TextExportMode == DevExpress.XtraPrinting.TextExportMode.Text ? value?.ToString() : value;
                    }
                }
                book.SaveAs(filePath);
            }
        }
    }

    public class TableView : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool AutoWidth { get; set; }
        public event RoutedEventHandler ShownColumnChooser;
        internal DefaultColumnChooser ActualColumnChooser { get; } = new DefaultColumnChooser();
    }

    public class DefaultColumnChooser
    {
        public DevExpress.Xpf.Core.FloatingContainer Container { get; } = new DevExpress.Xpf.Core.FloatingContainer();
    }

    public class GridControl : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl),
                new PropertyMetadata((d, e) => ((GridControl)d).rows.ItemsSource = (e.NewValue as IListSource)?.GetList() ?? e.NewValue as IEnumerable));
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(GridControl));
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(GridControl));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public MultiSelectMode SelectionMode { get => (MultiSelectMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }
        public DataViewBase View { get => view; set { view = value; value.Grid = this; } }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public IList SelectedItems => rows.SelectedItems;
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public event RoutedEventHandler AutoGeneratedColumns;

        private readonly DataGrid rows = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
        private DataViewBase view;

        public GridControl()
        {
            Content = rows;
            rows.CurrentCellChanged += (s, e) => CurrentItem = rows.CurrentItem;
        }

        internal IEnumerable Rows => rows.Items;

        // The columns and the view are read once the page has set them.
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            foreach (GridColumn column in Columns)
                rows.Columns.Add(column.Shown());
            rows.IsReadOnly = View?.AllowEditing == false;
        }
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached() { }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }

    public enum TextExportMode { Value, Text }

    public class XlsxExportOptions
    {
        public XlsxExportMode ExportMode { get; set; }
        public string SheetName { get; set; }
        public TextExportMode TextExportMode { get; set; }
    }
}
