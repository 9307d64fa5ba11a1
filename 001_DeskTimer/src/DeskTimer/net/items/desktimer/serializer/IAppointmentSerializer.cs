namespace DeskTimer.net.items.desktimer.serializer
{
    /// <summary>
    /// Marks a class that reads and writes appointment files of one format.
    /// </summary>
    public interface IAppointmentSerializer
    {
    }
}
