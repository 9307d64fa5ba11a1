using System.Security.Cryptography;
using System.Text;

namespace DeskTimer.net.helper
{
    public static class TextHelper
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as 32 lower-case hex digits.
        /// </summary>
        public static string Convert2Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder(32);
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
