// Stand-in for the Syncfusion SfPicker for Xamarin.Forms, which no registry serves here: a view
// that holds columns of items and the selection, and raises OkButtonClicked when a choice is made.
using System;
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
            set => isOpen = value;
        }
    }
}
