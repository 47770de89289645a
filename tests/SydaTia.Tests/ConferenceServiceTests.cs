/*
 * Runs ConferenceService against the test API server as three accounts, and each test books
 * meetings and checks their numbers, capacities, overlaps, changes, lists and room availability.
 * One account is used through the share-mode calls, alice is the exclusive account and bob is the
 * concurrent one. Meeting builds a request, and ShareReserve and ExclusiveReserve put the two
 * reservation calls into one tuple shape. Book asserts that the booking succeeded and returns its
 * meeting number. The traced numbers below rely on the shared site having two rooms of 10 and one
 * each of 25 and 50, and on the concurrent site allowing 20 parties at once.
 */
using System;
using System.Linq;
using SydaTia.Models.Request;
using SydaTia.Models.Response;
using SydaTia.Service;
using SydaTia.ViewModels;
using Xunit;

namespace SydaTia.Tests
{
    public class ConferenceServiceTests : ApiServerTestBase
    {
        /// <summary>
        /// Two days ahead at 10:00, so every offset used below, down to two hours earlier, stays in
        /// the future and on the same day.
        /// </summary>
        private static readonly DateTime Start = DateTime.Today.AddDays(2).AddHours(10);

        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so these services are
        /// created fresh each time; only their credentials differ.
        /// </summary>
        private readonly ConferenceService shared = new ConferenceService("shared@demo", "shared-pass");
        private readonly ConferenceService alice = new ConferenceService("alice@demo", "alice-pass");
        private readonly ConferenceService bob = new ConferenceService("bob@demo", "bob-pass");

        /// <summary>
        /// EndTime is start plus minutes, parties and startAhead default to 0, and the default
        /// topic is one the server accepts.
        /// </summary>
        private static AppointmentDetails Meeting(DateTime start, int minutes, int parties = 0, int startAhead = 0, string topic = "Weekly")
        {
            return new AppointmentDetails
            {
                ConfName = topic,
                StartTime = start,
                EndTime = start.AddMinutes(minutes),
                ConfNumParties = parties,
                SpanStartAhead = startAhead
            };
        }

        /// <summary>
        /// Takes either reservation call in tuple form and fails the test, with the server status
        /// in the message, when the booking is refused. Otherwise it returns the meeting number so
        /// later steps can change or look up that meeting.
        /// </summary>
        private static string Book(Func<AppointmentDetails, Tuple<bool, string, string>> reserve, AppointmentDetails meeting)
        {
            Tuple<bool, string, string> result = reserve(meeting);
            Assert.True(result.Item1, "status " + result.Item3);
            return result.Item2;
        }

        private Tuple<bool, string, string> ShareReserve(ConferenceService service, AppointmentDetails meeting)
        {
            // number goes in empty by ref and comes back holding the new meeting number; errorMsg
            // is dropped, so tests compare only the status.
            string number = string.Empty, status, errorMsg;
            bool isSuccess = service.ShareUserConfReservation(meeting, ref number, out status, out errorMsg);
            return Tuple.Create(isSuccess, number, status);
        }

        private Tuple<bool, string, string> ExclusiveReserve(AppointmentDetails meeting)
        {
            string number = string.Empty, status, errorMsg;
            // Always books as alice, the exclusive account, which lets this method be passed to
            // Book directly.
            bool isSuccess = alice.ConfReservation(meeting, ref number, out status, out errorMsg);
            return Tuple.Create(isSuccess, number, status);
        }

        [Fact]
        public void LoginGivesTheAccountOrTheRefusal()
        {
            string errorMsg;
            AccountInfoModel account = alice.GetAccountInfo(out errorMsg);
            Assert.Equal(AccountType.Exclusive, account.AccountType);
            Assert.Equal("Alice", account.NickName);
            Assert.True(account.IsSupportInterpretation);
            Assert.False(account.SupportCustomWebcast);
            Assert.Equal(100, account.PrivateMeetingRoomCapacity);
            Assert.Equal(AccountType.Concurrent, bob.GetAccountInfo(out errorMsg).AccountType);

            // A wrong password gives a null account instead of an exception, and the reason comes
            // back in errorMsg.
            Assert.Null(new ConferenceService("bob@demo", "wrong").GetAccountInfo(out errorMsg));
            Assert.Equal("The login name or the password is wrong.", errorMsg);
        }

        [Fact]
        public void EachAccountTypeBooksAMeetingThatGetsANumberAndVirtualId()
        {
            // Only this booking carries 10 parties and a 30-minute start-ahead. All three bookings
            // start at Start, and each account still gets its own distinct number.
            var meeting = Meeting(Start, 60, 10, 30);
            meeting.OptionVideoHostStatus = OptionVideoHostStatus.No;
            meeting.OptionJbhStatus = OptionJbhStatus.Yes;
            string sharedNumber = Book(m => ShareReserve(shared, m), meeting);
            string exclusiveNumber = Book(ExclusiveReserve, Meeting(Start, 60));
            string concurrentNumber = Book(m => ShareReserve(bob, m), Meeting(Start, 60, 5));

            Assert.Equal(3, new[] { sharedNumber, exclusiveNumber, concurrentNumber }.Distinct().Count());
            ConfigDataModel booked = shared.GetConfBymeetingNumber(sharedNumber);
            Assert.Equal(Start, booked.StartTime);
            // Duration is reported in minutes, matching EndTime minus StartTime.
            Assert.Equal(60, booked.Duration);
            Assert.Equal(OptionVideoHostStatus.No, booked.OptionVideoHostStatus);
            Assert.Equal(OptionJbhStatus.Yes, booked.OptionJbhStatus);
            Assert.NotEqual(booked.VirtualConfId, alice.GetConfBymeetingNumber(exclusiveNumber).VirtualConfId);
            // Lookups are scoped to the calling account: alice gets null for the shared account's
            // meeting number.
            Assert.Null(alice.GetConfBymeetingNumber(sharedNumber));
        }

        [Fact]
        public void SharedRoomsOfTheCapacityRunOutIncludingTheStartAhead()
        {
            // After these two bookings, both rooms of capacity 10 are taken from Start to
            // Start+60.
            Book(m => ShareReserve(shared, m), Meeting(Start, 60, 10));
            Book(m => ShareReserve(shared, m), Meeting(Start, 60, 10));
            // Start+90 with a 60-minute start-ahead occupies the room from Start+30, which
            // overlaps both 10-rooms. Status 101 is expected even though the 25 and 50 rooms are
            // free.
            Assert.Equal("101", ShareReserve(shared, Meeting(Start.AddMinutes(90), 60, 10, 60)).Item3);
            // With a 30-minute start-ahead the span begins at Start+60, exactly where the other
            // meetings end, and that touch does not count as an overlap.
            Book(m => ShareReserve(shared, m), Meeting(Start.AddMinutes(90), 60, 10, 30));
            // 25 parties fit the 25-room, which is still free at Start.
            Book(m => ShareReserve(shared, m), Meeting(Start, 60, 25));
        }

        [Fact]
        public void ConcurrentPlacesRunOutAtTheSiteCapacity()
        {
            Book(m => ShareReserve(bob, m), Meeting(Start, 60, 15));
            // The 15 parties already booked plus 10 make 25 at Start+30, which is refused with
            // 101. Plus 5 they make 20, which is accepted on the next line, so 20 is the site's
            // limit.
            Assert.Equal("101", ShareReserve(bob, Meeting(Start.AddMinutes(30), 60, 10)).Item3);
            Book(m => ShareReserve(bob, m), Meeting(Start.AddMinutes(30), 60, 5));
        }

        [Fact]
        public void AnExclusiveUserCannotOverlapHisOwnMeetings()
        {
            Book(ExclusiveReserve, Meeting(Start, 60));
            // Overlapping its own earlier meeting by a single minute gets status 202; starting
            // exactly at Start+60 is accepted.
            Assert.Equal("202", ExclusiveReserve(Meeting(Start.AddMinutes(59), 30)).Item3);
            Book(ExclusiveReserve, Meeting(Start.AddMinutes(60), 30));
        }

        [Fact]
        public void ATopicWithAFileNameCharacterIsRefused()
        {
            // Only the topic differs from bookings that succeed, and the colon in it draws status
            // 104.
            Assert.Equal("104", ExclusiveReserve(Meeting(Start, 60, topic: "Plan: Q3")).Item3);
        }

        [Fact]
        public void AChangeKeepsItsNumberAndIsCheckedAgainstTheOthersOnly()
        {
            string number = Book(m => ShareReserve(bob, m), Meeting(Start, 60, 15));
            // The same meeting number now asks for 18 parties from Start to Start+90. If the
            // meeting's own 15 parties were counted too, the total would be 33 against the limit
            // of 20, so the success shows they are left out.
            var change = Meeting(Start, 90, 18);
            change.MeetingNumber = number;
            string status, errorMsg;
            Assert.True(bob.ModifyConcurrentModeMeeting(change, out status, out errorMsg));
            Assert.Equal(18, bob.GetConfBymeetingNumber(number).ConfNumParties);
            Assert.Equal(90, bob.GetConfBymeetingNumber(number).Duration);

            // Starts at Start+120, after the changed meeting ends at Start+90, so it is accepted.
            Book(m => ShareReserve(bob, m), Meeting(Start.AddMinutes(120), 60, 15));
            // Stretching the change to Start+150 overlaps that 15-party meeting: 18 + 15 = 33 >
            // 20, so the change fails with 101.
            change.EndTime = Start.AddMinutes(150);
            Assert.False(bob.ModifyConcurrentModeMeeting(change, out status, out errorMsg));
            Assert.Equal("101", status);
        }

        [Fact]
        public void ASharedChangeKeepsItsRoomAndAnExclusiveChangeItsOwnTime()
        {
            string first = Book(m => ShareReserve(shared, m), Meeting(Start, 60, 10));
            Book(m => ShareReserve(shared, m), Meeting(Start, 60, 10));
            // Both 10-rooms are busy from Start. Moving the first meeting to Start+15..Start+75
            // can only succeed if it keeps its own room and its old slot is not counted against
            // it.
            var change = Meeting(Start.AddMinutes(15), 60, 10);
            change.MeetingNumber = first;
            string status, errorMsg;
            Assert.True(shared.ModifyShareModeMeeting(change, out status, out errorMsg));

            string own = Book(ExclusiveReserve, Meeting(Start, 60));
            Book(ExclusiveReserve, Meeting(Start.AddMinutes(60), 60));
            // Start+30..Start+90 reaches into the second meeting at Start+60, which gives 202.
            var move = Meeting(Start.AddMinutes(30), 60);
            move.MeetingNumber = own;
            Assert.False(alice.ModifyExclusiveModeMeeting(move, out status, out errorMsg));
            Assert.Equal("202", status);
            // Start+30..Start+60 overlaps only the meeting's own old slot, which is ignored, so
            // the move is accepted.
            move.EndTime = Start.AddMinutes(60);
            Assert.True(alice.ModifyExclusiveModeMeeting(move, out status, out errorMsg));
        }

        [Fact]
        public void TheListHoldsTheWindowsMeetingsEndedOrNot()
        {
            string coming = Book(ExclusiveReserve, Meeting(Start, 60));
            string later = Book(ExclusiveReserve, Meeting(Start.AddDays(10), 60));
            // Starts three hours ago and lasts one hour, so it has already ended; the exclusive
            // call accepts a start in the past.
            string ended = Book(ExclusiveReserve, Meeting(DateTime.Now.AddHours(-3), 60));

            // The window runs from yesterday to five days ahead, which leaves out the meeting ten
            // days away. The flag is expected to pick meetings not yet ended when false and ended
            // ones when true.
            var open = alice.GetConfsByLoginNameAndTime(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(5), false);
            Assert.Equal(new[] { coming }, open.Select(c => c.MeetingNumber));
            var history = alice.GetConfsByLoginNameAndTime(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(5), true);
            Assert.Equal(new[] { ended }, history.Select(c => c.MeetingNumber));
            // Lists are per account, and bob has booked nothing in this test.
            Assert.Empty(bob.GetConfsByLoginNameAndTime(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(20), false));
        }

        [Fact]
        public void AvailabilityDropsAfterABooking()
        {
            // Counts the free 10-party rooms for the hour at Start, with 30 passed as the third
            // argument.
            Func<int> freeRoomsOf10 = () => shared.GetMeetingRoomsAvailability(Start, 60, 30).Single(r => r.Capacity == 10).AvailableCount;
            // Capacities come back in ascending order, with one entry per capacity, which is what
            // Single relies on.
            Assert.Equal(new[] { 10, 25, 50 }, shared.GetMeetingRoomsAvailability(Start, 60, 30).Select(r => r.Capacity));
            Assert.Equal(2, freeRoomsOf10());
            // This meeting runs from Start-60 to Start-15 and ends before the queried hour. The
            // count is still expected to drop from 2 to 1, so the span that is checked reaches
            // back before Start.
            Book(m => ShareReserve(shared, m), Meeting(Start.AddMinutes(-60), 45, 10));
            Assert.Equal(1, freeRoomsOf10());
        }

        [Fact]
        public void LeftConcurrentCountLeavesOutTheEditedMeeting()
        {
            string number = Book(m => ShareReserve(bob, m), Meeting(Start, 60, 15));
            Func<string, int> leftCount = meetingNumber =>
            {
                using (var service = new BaseService<LeftConcurrentCountModel>("appapi/getReMainNumPartis"))
                {
                    var request = new GetLeftConcurrentCountModel("bob@demo", "bob-pass");
                    // The start is sent as a UTC string. The queried span Start+30..Start+90
                    // overlaps the 15-party meeting.
                    request.StartTime = Start.AddMinutes(30).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                    request.Duration = 60;
                    request.ConfNumber = meetingNumber;
                    return service.PostData(request).LeftConcurrentCount;
                }
            };

            // With no meeting number every booking counts, so 20 - 15 = 5 are left. Passing the
            // booked number leaves that meeting out, which gives the full 20.
            Assert.Equal(5, leftCount(null));
            Assert.Equal(20, leftCount(number));
        }

        [Fact]
        public void RoomsComeWithTheMeetingsInTheWindowPageByPage()
        {
            // 25 parties with a 30-minute start-ahead are placed in the 25-room.
            string number = Book(m => ShareReserve(shared, m), Meeting(Start, 60, 25, 30));

            // Asks for page 1 with 3 rooms per page. The four rooms (10, 10, 25, 50) make 2 pages,
            // and pages are numbered from 1.
            var page = shared.GetAllConfsByRoomInSite(Start.AddHours(-2), Start.AddHours(2), 1, 3);
            Assert.Equal(2, page.TotalPage);
            Assert.Equal(new[] { 10, 10, 25 }, page.Data.Select(r => r.RoomParties));
            RoomMeetingTimeModel occupying = page.Data[2].Meetings.Single();
            Assert.Equal(Start, occupying.StartTime);
            Assert.Equal(Start.AddMinutes(60), occupying.EndTime);
            // The booked times are returned unchanged, and the start-ahead is reported separately
            // rather than subtracted from StartTime.
            Assert.Equal(30, occupying.SpanStartAhead);
            Assert.Empty(page.Data[0].Meetings);

            Assert.Equal(new[] { 50 }, shared.GetAllConfsByRoomInSite(Start.AddHours(-2), Start.AddHours(2), 2, 3).Data.Select(r => r.RoomParties));
            // This window begins at Start+1h, exactly when the meeting ends, so the 25-room shows
            // no meeting in it.
            Assert.Empty(shared.GetAllConfsByRoomInSite(Start.AddHours(1), Start.AddHours(3), 1, 3).Data[2].Meetings);
        }
    }
}
