using System.IO;

namespace DeskTimer.net.helper
{
    /// <summary>
    /// Reads or writes the content of a file that SecureFileHandler opens.
    /// </summary>
    public interface ISecureFileHandler
    {
        bool ReadFile(Stream inputstream, object data);
        bool WriteFile(Stream outputstream, object data);
    }
}
