using System;

namespace DeskTimer.net
{
    /// <summary>
    /// Creates the unique Ids of appointments and todos.
    /// </summary>
    public static class IdGenerator
    {
        public static string CreateId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
