namespace SydaTia.Models
{
    /// <summary>
    /// The proxy BaseService goes through. Instance stays null (no proxy) until something sets it.
    /// </summary>
    public class ProxyModel
    {
        public static ProxyModel Instance { get; set; }

        public bool UseProxy { get; set; }

        public string UrlAddress { get; set; }

        public string UrlPort { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
