// Stand-in for the Syncfusion SfPicker for Xamarin.Forms, which no registry serves here: a view
// that holds columns of items and the selection, and raises OkButtonClicked when a choice is made.
// Opened, it lists each column's items on the console and reads the chosen indexes as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Default,
        Dialog
    }

    public class SfPicker : View
    {
        bool isOpen;

        public object ItemsSource { get; set; }
        /// <summary>
        /// An int for one column; the column indexes, one int each, for several.
        /// </summary>
        public object SelectedIndex { get; set; }
        public object SelectedItem { get; set; }
        public string HeaderText { get; set; }
        public object ColumnHeaderText { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowColumnHeader { get; set; }
        public bool ShowFooter { get; set; }
        public PickerMode PickerMode { get; set; }

        public event EventHandler OkButtonClicked;

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;
                if (value)
                    Choose();
            }
        }

        /// <summary>
        /// Reads one index per column, separated by spaces; "&lt;cancel&gt;", the end of input or
        /// an index out of range closes the picker with nothing chosen.
        /// </summary>
        void Choose()
        {
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            bool several = items.Count > 0 && items.All(x => x is IEnumerable && !(x is string));
            var columns = several ? items.Select(x => ((IEnumerable)x).Cast<object>().ToList()).ToList() : new List<List<object>> { items };
            var headers = (ColumnHeaderText as IEnumerable)?.Cast<object>().ToList();

            Console.WriteLine($"[picker] {HeaderText}");
            for (int c = 0; c < columns.Count; c++)
            {
                var header = headers != null && c < headers.Count ? headers[c] + ": " : "";
                Console.WriteLine($"  {header}" + string.Join(", ", columns[c].Select((item, i) => $"{i} {item}")));
            }

            var answer = (Console.ReadLine() ?? "<cancel>").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            isOpen = false;
            if (answer.Length != columns.Count)
                return;
            var indexes = new List<int>();
            for (int c = 0; c < columns.Count; c++)
            {
                if (!int.TryParse(answer[c], out var index) || index < 0 || index >= columns[c].Count)
                    return;
                indexes.Add(index);
            }

            SelectedIndex = several ? indexes : (object)indexes[0];
            SelectedItem = several ? indexes.Select((index, c) => columns[c][index]).ToList() : columns[0][indexes[0]];
            OkButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
