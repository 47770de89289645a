/*
 * Lets the user pick a start time and a room capacity for a meeting. The caller sets
 * RoomCapacityList, SelectedRoomCapacity, RoomList, ScheduleDate, StartAhead and MeetingDuration,
 * calls InitUI and shows the window. Afterwards it reads Confirmed, SelectedStartTime and
 * SelectedRoomCapacity. Each capacity choice rebuilds the whole list of blocks from RoomList.
 * Selecting a block turns the confirm button on only when that block is free.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SydaTia.Controls;
using SydaTia.Models.Response;

namespace SydaTia
{
    /// <summary>
    /// The start times of ScheduleDate's day and the next, in 15-minute steps, each free or taken
    /// for the chosen room capacity. Confirming a free time sets SelectedStartTime,
    /// SelectedRoomCapacity and Confirmed.
    /// </summary>
    public partial class AvailableTimeWindow : Window
    {
        /// <summary>
        /// With 15-minute steps there are 96 blocks a day, so two days give 192 blocks.
        /// </summary>
        private const int kMinuteStep = 15;

        public AvailableTimeWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Minutes the meeting can be started ahead.
        /// </summary>
        public int StartAhead { get; set; }

        public DateTime ScheduleDate { get; set; }

        public TimeSpan MeetingDuration { get; set; }

        public int SelectedRoomCapacity { get; set; }

        /// <summary>
        /// The site's shared rooms with the meetings that occupy them.
        /// </summary>
        public List<RoomBasicMeetingListDataModel> RoomList { get; set; }

        public ObservableCollection<int> RoomCapacityList { get; set; }

        public bool Confirmed { get; private set; }

        public DateTime SelectedStartTime { get; private set; }

        /// <summary>
        /// Call this only after the properties above are set. Selecting a capacity that is in
        /// RoomCapacityList raises SelectionChanged, which at once reads RoomList, ScheduleDate,
        /// StartAhead and MeetingDuration, and a null RoomList throws there.
        /// </summary>
        public void InitUI()
        {
            // The button stays off until a free block is selected.
            confirmBtn.IsEnabled = false;
            capacityComboBox.ItemsSource = RoomCapacityList;
            capacityComboBox.SelectedItem = SelectedRoomCapacity;
        }

        private void capacityComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (capacityComboBox.SelectedItem == null)
            {
                return;
            }

            int capacity = (int)capacityComboBox.SelectedItem;
            var blocks = new List<TimeBlock>();
            DateTime firstDay = ScheduleDate.Date;
            // The loop starts at midnight of ScheduleDate, whatever time of day ScheduleDate
            // holds. It stops before midnight two days later, so the last block is 23:45 of the
            // second day.
            for (DateTime time = firstDay; time < firstDay.AddDays(2); time = time.AddMinutes(kMinuteStep))
            {
                blocks.Add(new TimeBlock(time, GetInvalidTimeBlockType(time, capacity)));
            }

            timeBlockList.ItemsSource = blocks;
        }

        /// <summary>
        /// BeforeNow for a past time; Occupied when every room of the capacity has a meeting in the
        /// span the new meeting would take; else None.
        /// </summary>
        private InvalidTimeBlockEnum GetInvalidTimeBlockType(DateTime time, int capacity)
        {
            // A past time is reported as BeforeNow before any room is checked. DateTime.Now is
            // read again for each block while the list is built.
            if (time < DateTime.Now)
            {
                return InvalidTimeBlockEnum.BeforeNow;
            }

            // For example, with StartAhead 10, MeetingDuration 60 minutes and time 09:00, the span
            // runs from 08:50 to 10:00. A meeting whose early start is 10:00 does not overlap it,
            // because both comparisons are strict.
            DateTime spanStart = time.AddMinutes(-StartAhead);
            DateTime spanEnd = time + MeetingDuration;
            // A room whose Meetings is null counts as free. If no room has exactly this capacity,
            // All over an empty set is true, so every future block is marked Occupied.
            bool isEveryRoomTaken = RoomList
                .Where(room => room.RoomParties == capacity)
                .All(room => room.Meetings != null && room.Meetings.Any(
                    meeting => meeting.StartTime.AddMinutes(-meeting.SpanStartAhead) < spanEnd && spanStart < meeting.EndTime));
            return isEveryRoomTaken ? InvalidTimeBlockEnum.Occupied : InvalidTimeBlockEnum.None;
        }

        private void timeBlockList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var block = timeBlockList.SelectedItem as TimeBlock;
            confirmBtn.IsEnabled = block != null && block.IsFree;
        }

        private void confirmBtn_Click(object sender, RoutedEventArgs e)
        {
            var block = timeBlockList.SelectedItem as TimeBlock;
            // Checked again here, so Confirmed and SelectedStartTime are only ever set for a free
            // block.
            if (block == null || !block.IsFree)
            {
                return;
            }

            SelectedStartTime = block.Time;
            // The capacity is read from the combo box as it stands now, so it is the one the shown
            // blocks were built for.
            SelectedRoomCapacity = (int)capacityComboBox.SelectedItem;
            Confirmed = true;
            Close();
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public class TimeBlock
        {
            public TimeBlock(DateTime time, InvalidTimeBlockEnum invalidType)
            {
                Time = time;
                // Both BeforeNow and Occupied give IsFree false and show the same "RoomEngaged"
                // text. FindResource throws if either resource key is missing.
                IsFree = invalidType == InvalidTimeBlockEnum.None;
                string state = Application.Current.FindResource(IsFree ? "RoomVacant" : "RoomEngaged").ToString();
                Text = time.ToString("MM-dd HH:mm", CultureInfo.CurrentCulture) + "  " + state;
            }

            public DateTime Time { get; private set; }

            public bool IsFree { get; private set; }

            public string Text { get; private set; }
        }
    }
}
