/*
 * Invitation channels numbered explicitly from 0 through 4 in listed order.
 */
namespace SydaTia
{
    public enum InvitationType
    {
        Contact = 0,
        Text = 1,
        Mail = 2,
        Copy = 3,
        InviteRoomsPro = 4
    }
}
