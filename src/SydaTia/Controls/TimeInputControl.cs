using System;
using System.Windows.Controls;

namespace SydaTia.Controls
{
    /// <summary>
    /// Picks the time of day: hours 0-23 and minutes in 15-minute steps. SelectedTime holds the
    /// date of the last SetTime; SelectedTimeChanged is raised only when the user changes the time.
    /// </summary>
    public class TimeInputControl : ContentControl
    {
        private const int kMinuteStep = 15;

        private readonly ComboBox hourComboBox = new ComboBox();
        private readonly ComboBox minuteComboBox = new ComboBox();
        private DateTime selectedTime;
        private bool isSettingTime;

        public event Action<DateTime> SelectedTimeChanged;

        public TimeInputControl()
        {
            for (int hour = 0; hour < 24; hour++)
            {
                hourComboBox.Items.Add(hour.ToString("00"));
            }

            for (int minute = 0; minute < 60; minute += kMinuteStep)
            {
                minuteComboBox.Items.Add(minute.ToString("00"));
            }

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(hourComboBox);
            panel.Children.Add(new TextBlock { Text = " : ", VerticalAlignment = System.Windows.VerticalAlignment.Center });
            panel.Children.Add(minuteComboBox);
            Content = panel;

            hourComboBox.SelectionChanged += ComboBox_SelectionChanged;
            minuteComboBox.SelectionChanged += ComboBox_SelectionChanged;
        }

        public DateTime SelectedTime
        {
            get { return selectedTime; }
        }

        /// <summary>
        /// A minute off the 15-minute steps is kept until the user picks another, also when the
        /// user changes the hour.
        /// </summary>
        public void SetTime(DateTime time)
        {
            isSettingTime = true;
            selectedTime = time;
            hourComboBox.SelectedIndex = time.Hour;
            minuteComboBox.SelectedIndex = time.Minute % kMinuteStep == 0 ? time.Minute / kMinuteStep : -1;
            isSettingTime = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (isSettingTime || hourComboBox.SelectedIndex < 0)
            {
                return;
            }

            int minute = minuteComboBox.SelectedIndex < 0 ? selectedTime.Minute : minuteComboBox.SelectedIndex * kMinuteStep;
            selectedTime = selectedTime.Date.AddHours(hourComboBox.SelectedIndex).AddMinutes(minute);
            SelectedTimeChanged?.Invoke(selectedTime);
        }
    }
}
