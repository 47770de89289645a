using System;
using System.Windows.Controls;

namespace SydaTia.Controls
{
    /// <summary>
    /// Picks a day. SelectedDateChanged is raised only when the user picks one, with that day at
    /// the time of day of the last SetDate.
    /// </summary>
    public class DateComboBox : ContentControl
    {
        private readonly DatePicker picker = new DatePicker();
        private TimeSpan timeOfDay;
        private bool isSettingDate;

        public event Action<DateTime> SelectedDateChanged;

        public DateComboBox()
        {
            Content = picker;
            picker.SelectedDateChanged += Picker_SelectedDateChanged;
        }

        public void SetDate(DateTime date)
        {
            isSettingDate = true;
            timeOfDay = date.TimeOfDay;
            picker.SelectedDate = date.Date;
            isSettingDate = false;
        }

        /// <summary>
        /// The first day that can be picked.
        /// </summary>
        public void SetStartDate(DateTime date)
        {
            picker.DisplayDateStart = date.Date;
        }

        private void Picker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (!isSettingDate && picker.SelectedDate.HasValue)
            {
                SelectedDateChanged?.Invoke(picker.SelectedDate.Value.Date + timeOfDay);
            }
        }
    }
}
