// Stand-in for Silverlight's System.Windows.Controls and the sdk DataGrid: the elements that the
// page's XAML and code use, holding their values so that the host can print them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }

        internal override IEnumerable<UIElement> LogicalChildren()
        {
            if (Content != null) yield return Content;
        }
    }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }

        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<UIElement> LogicalChildren()
        {
            return Children;
        }
    }

    /// <summary>
    /// Height is a plain string here, where Silverlight's RowDefinition.Height is a GridLength.
    /// </summary>
    public class RowDefinition
    {
        public string Height { get; set; }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public static void SetRow(UIElement element, int value)
        {
            element.Attached["Grid.Row"] = value;
        }

        public static int GetRow(UIElement element)
        {
            object row;
            return element.Attached.TryGetValue("Grid.Row", out row) ? (int)row : 0;
        }

        internal override IEnumerable<UIElement> LogicalChildren()
        {
            return Children.OrderBy(GetRow);
        }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        internal override string Describe()
        {
            return Text ?? "";
        }
    }

    public class Button : Control
    {
        public object Content { get; set; }

        /// <summary>
        /// Nothing in this stub raises Click, so a handler hooked from XAML never runs, whereas
        /// Silverlight raises it when the button is clicked.
        /// </summary>
        public event RoutedEventHandler Click;

        internal override string Describe()
        {
            return Convert.ToString(Content, CultureInfo.InvariantCulture);
        }
    }

    public class DataGridRow : Control
    {
    }

    public class DataGridRowEventArgs : EventArgs
    {
        public DataGridRowEventArgs(DataGridRow row)
        {
            Row = row;
        }

        public DataGridRow Row { get; private set; }
    }

    /// <summary>Makes a column for each public property of the item type and a row for each item.</summary>
    public class DataGrid : Control
    {
        private readonly List<DataGridRow> rows = new List<DataGridRow>();

        public IEnumerable ItemsSource { get; set; }

        public event EventHandler<DataGridRowEventArgs> LoadingRow;

        /// <summary>
        /// Builds a fresh row for every item on each layout, where Silverlight's DataGrid reuses
        /// row objects and raises LoadingRow again for a reused row.
        /// </summary>
        internal override void Layout()
        {
            rows.Clear();
            if (ItemsSource == null) return;
            foreach (object item in ItemsSource)
            {
                var row = new DataGridRow { DataContext = item };
                rows.Add(row);
                LoadingRow?.Invoke(this, new DataGridRowEventArgs(row));
            }
        }

        internal override void RenderBody(TextWriter w, string indent)
        {
            if (rows.Count == 0) return;
            var columns = rows[0].DataContext.GetType().GetProperties();
            w.WriteLine(indent + "columns: " + string.Join(" | ", columns.Select(c => c.Name)));
            foreach (var row in rows)
            {
                var cells = columns.Select(c => Convert.ToString(c.GetValue(row.DataContext, null), CultureInfo.InvariantCulture));
                w.WriteLine(indent + "row: " + string.Join(" | ", cells)
                    + "  [background " + (row.Background == null ? "default" : row.Background.ToString())
                    + ", height " + (double.IsNaN(row.Height) ? "Auto" : row.Height.ToString(CultureInfo.InvariantCulture)) + "]");
            }
        }
    }
}
