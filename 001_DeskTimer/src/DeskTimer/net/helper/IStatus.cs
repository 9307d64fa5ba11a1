namespace DeskTimer.net.helper
{
    /// <summary>
    /// Shows the progress of a long-running connection: the worker sets Status with each step and
    /// HasEnded when it is done.
    /// </summary>
    public interface IStatus
    {
        string Status { get; set; }
        bool HasEnded { get; set; }
    }
}
