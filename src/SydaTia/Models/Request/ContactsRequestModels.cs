/*
 * Holds the request bodies for contact lookups and meeting invitations. Every type derives from
 * LoginRequestModel, so each one has to be built with the login name and password. Each adds only
 * the filter, paging or meeting fields its call needs.
 */
namespace SydaTia.Models.Request
{
    /// <summary>
    /// Carries nothing beyond the credentials, so it asks for the contacts without a filter.
    /// </summary>
    public class GetContactsModel : LoginRequestModel
    {
        public GetContactsModel(string loginName, string password) : base(loginName, password)
        {
        }
    }

    public class GetContactsByDeptIdModel : LoginRequestModel
    {
        public GetContactsByDeptIdModel(string loginName, string password) : base(loginName, password)
        {
        }

        public string DeptId { get; set; }

        /// <summary>
        /// This is uint, so a negative page cannot be expressed.
        /// </summary>
        public uint PageIndex { get; set; }
    }

    public class SearchContactsModel : LoginRequestModel
    {
        public SearchContactsModel(string loginName, string password) : base(loginName, password)
        {
        }

        public string KeyWords { get; set; }

        public uint PageIndex { get; set; }
    }

    public class GetUserNameByImIdModel : LoginRequestModel
    {
        public GetUserNameByImIdModel(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// Accid is used here exactly as the service names it.
        /// </summary>
        public string Accid { get; set; }
    }

    public class InviteContactsToJoinMeetingRequest : LoginRequestModel
    {
        public InviteContactsToJoinMeetingRequest(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// This is a string here, while GetMeetingHasInvitedContactsRequestModel holds the same
        /// kind of id as a uint, so the value must be converted between the two.
        /// </summary>
        public string VirtualMeetingId { get; set; }

        /// <summary>
        /// Contact ids separated by commas.
        /// </summary>
        public string Contacts { get; set; }
    }

    public class GetMeetingHasInvitedContactsRequestModel : LoginRequestModel
    {
        public GetMeetingHasInvitedContactsRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// uint, unlike the string VirtualMeetingId in InviteContactsToJoinMeetingRequest.
        /// </summary>
        public uint VirtualMeetingId { get; set; }
    }
}
