using System.Threading;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Takes the worker threads that the forms start (connection tests, downloads) into the
    /// background, so an unfinished test never keeps the program from ending.
    /// </summary>
    public class ThreadManager
    {
        public void AddThread(Thread thread)
        {
            try
            {
                thread.IsBackground = true;
            }
            catch (ThreadStateException)
            {
                // already ended
            }
        }
    }
}
