/*
 * Declares a single shutdown operation that implementing classes carry out.
 */
namespace DeskConnect
{
    public interface IExit
    {
        void DoShutdown();
    }
}
