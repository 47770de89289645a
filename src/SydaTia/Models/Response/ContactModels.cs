namespace SydaTia.Models.Response
{
    public class ContactListModel : ResultWithListPagerData<ContactsItemModel>
    {
    }

    public class ContactsItemModel
    {
        /// <summary>
        /// The id the service takes in an invitation.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }
    }

    public class OrganizationStructure
    {
    }

    public class ImUserNameModel
    {
    }

    public class InviteContactsToJoinMeetingResponse : SimpleResult
    {
    }
}
