namespace DeskTimer.net.items.desktimer.serializer
{
    /// <summary>
    /// Marks a class that reads and writes todo files of one format.
    /// </summary>
    public interface ITodoSerializer
    {
    }
}
