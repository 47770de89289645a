/*
 * Join button actions: join meeting is 0, share screen is 1.
 */
namespace SydaTia
{
    internal enum JoinMeetingButtonAction
    {
        JoinMeeting = 0,
        ShareScreen = 1
    }
}
