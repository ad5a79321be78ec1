/*
 * A two-column Syncfusion picker for choosing a month and a year. The month column holds twelve
 * abbreviated month names, and the year column spans the years from DeckUtils.GetDateInterval.
 * Init fills the columns, so it has to run after the decks are loaded, and it appends to the
 * collections each time it is called. GetMonthYear turns the selected positions into a (month,
 * year) pair in the order DeckUtils.GetDecksWithDate expects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DeckShelf.Extensions;
using DeckShelf.Resources;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace DeckShelf.Layout
{
	public class MonthPicker : SfPicker
	{
		public ObservableCollection<object> Date { get; set; }
		public ObservableCollection<string> Headers { get; set; }
		public ObservableCollection<object> Month;
		public ObservableCollection<object> Year;

		public Tuple<int, int> GetMonthYear()
		{
			// SelectedIndex is read as one index per column. For example, [2, 1] with years 2019
			// and 2020 gives (3, 2020).
			List<int> selectedIndexes = (SelectedIndex as IEnumerable<int>).ToList<int>();
			int month = selectedIndexes[0] + 1;
			int year_index = selectedIndexes[1];
			int year = (int)Year[year_index];

			return new Tuple<int, int>(month, year);
		}

		public MonthPicker()
		{
			ShowFooter = true;
			Date = new ObservableCollection<object>();
			Year = new ObservableCollection<object>();
			Month = new ObservableCollection<object>();
			Headers = new ObservableCollection<string>();
		}

		public void Init()
		{
			HeaderText = Localization.Get("picker_header_date");

			// On Android the column headers are upper-cased. On other platforms they are used as
			// they come.
			if (Device.OS == TargetPlatform.Android)
			{
				Headers.Add(Localization.Get("month").ToUpper());
				Headers.Add(Localization.Get("year").ToUpper());
			}
			else
			{
				Headers.Add(Localization.Get("month"));
				Headers.Add(Localization.Get("year"));
			}

			PopulateDateCollection(DeckUtils.GetDateInterval());

			ItemsSource = Date;
			ColumnHeaderText = Headers;
			ShowColumnHeader = true;
			ShowHeader = true;
		}


		private void PopulateDateCollection(Tuple<int, int> yearInterval)
		{
			// For example, the interval (2019, 2021) gives between = 2, which adds 2019, 2020 and
			// 2021.
			int between = yearInterval.Item2 - yearInterval.Item1;

			for (int i = 1; i <= 12; i++)
			{
				// Keeps the first three characters of each current-culture month name, so every
				// name needs at least three characters or Substring throws.
				Month.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(i).Substring(0, 3));
			}

			for (int i = 0; i <= between; i++)
			{
				Year.Add(yearInterval.Item1 + i);
			}

			Date.Add(Month);
			Date.Add(Year);
		}
	}
}
