using System;
using System.Security.Cryptography;
using System.Text;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Encrypts the user names and passwords kept in the configuration (AES, key derived in code,
    /// a new IV in front of each value), so they are not stored in plain text. A value that cannot
    /// be decrypted (damaged, or from another key) reads as null and has to be entered again.
    /// </summary>
    public class SymmetricEncryptor
    {
        private static readonly byte[] Key = new Rfc2898DeriveBytes("DeskConnect.ConnectionData",
            Encoding.UTF8.GetBytes("Desk-Timer Synchronisierung"), 1000).GetBytes(32);

        public string Encrypt(string text)
        {
            if (text == null)
                return null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string text)
        {
            if (String.IsNullOrEmpty(text))
                return text;
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key;
                    byte[] iv = new byte[aes.BlockSize / 8];
                    if (data.Length <= iv.Length)
                        return null;
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
