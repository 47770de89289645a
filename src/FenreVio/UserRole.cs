/*
 * Numbered user roles, with None at zero as the default value.
 */
namespace FenreVio
{
    enum UserRole
    {
        None = 0,
        Host = 1,
        CoHost = 2,
        Panelist = 3,
        BreakoutRoomModerator = 4,
        Attendee = 5
    }
}
