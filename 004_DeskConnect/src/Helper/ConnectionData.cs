using System.Net;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Address and login of a remote file (http, https, ftp). SaveConnection asks for a secure
    /// connection (SSL for ftp). ConnectionHelper stores it.
    /// </summary>
    public class ConnectionData
    {
        public string Uri { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public bool SaveConnection { get; set; }
        public CookieContainer CookieContainer { get; set; }
    }
}
