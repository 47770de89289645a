namespace SydaTia.Models.Request
{
    /// <summary>
    /// A request made for an account: its login name and password go with it.
    /// </summary>
    public class LoginRequestModel
    {
        public LoginRequestModel(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }

        public string LoginName { get; set; }

        public string Password { get; set; }
    }
}
