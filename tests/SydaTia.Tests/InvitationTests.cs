/*
 * Checks that contacts invited to one meeting appear in that meeting's attendee list and in no
 * other. BookMeeting reserves an hour-long meeting for alice tomorrow and returns its virtual id.
 * The test invites two contacts through appapi/addInviters and then reads both meetings' lists
 * back with Attendees.
 */
using System.Collections.Generic;
using System.Linq;
using SydaTia.Models.Request;
using SydaTia.Models.Response;
using SydaTia.Service;
using SydaTia.ViewModels;
using Xunit;

namespace SydaTia.Tests
{
    public class InvitationTests : ApiServerTestBase
    {
        /// <summary>
        /// Posts alice's credentials and the virtual meeting id to the attendee-list endpoint and
        /// returns the Data list of the reply.
        /// </summary>
        private static List<ContactsItemModel> Attendees(uint virtualMeetingId)
        {
            using (var service = new BaseService<ResultWithListData<ContactsItemModel>>("appapi/getAttendeeList"))
            {
                var request = new GetMeetingHasInvitedContactsRequestModel("alice@demo", "alice-pass");
                request.VirtualMeetingId = virtualMeetingId;
                return service.PostData(request).Data;
            }
        }

        private static uint BookMeeting(ConferenceService alice, int hour)
        {
            var start = System.DateTime.Today.AddDays(1).AddHours(hour);
            string number = string.Empty, status, errorMsg;
            Assert.True(alice.ConfReservation(new AppointmentDetails { ConfName = "Review", StartTime = start, EndTime = start.AddHours(1) }, ref number, out status, out errorMsg));
            // VirtualConfId is nullable, and .Value throws if the booked meeting came back without
            // one.
            return alice.GetConfBymeetingNumber(number).VirtualConfId.Value;
        }

        [Fact]
        public void InvitedContactsComeBackInTheirMeetingsAttendeeListOnly()
        {
            var alice = new ConferenceService("alice@demo", "alice-pass");
            uint invitedMeeting = BookMeeting(alice, 9);
            // Booked at 11:00 so it does not overlap the 9:00 meeting, which alice's exclusive
            // account would refuse.
            uint otherMeeting = BookMeeting(alice, 11);

            using (var service = new BaseService<InviteContactsToJoinMeetingResponse>("appapi/addInviters"))
            {
                var request = new InviteContactsToJoinMeetingRequest("alice@demo", "alice-pass");
                // This request takes the id as a string and the contacts as a single
                // comma-separated string of contact ids.
                request.VirtualMeetingId = invitedMeeting.ToString();
                request.Contacts = "c-1,c-3";
                Assert.Equal("100", service.PostData(request).Status);
            }

            // The two invited contacts are expected back by name, in this order.
            Assert.Equal(new[] { "Carol", "Erin" }, Attendees(invitedMeeting).Select(c => c.Name));
            Assert.Empty(Attendees(otherMeeting));
        }
    }
}
