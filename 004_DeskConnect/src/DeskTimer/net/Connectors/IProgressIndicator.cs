namespace DeskTimer.net.Connectors
{
    /// <summary>
    /// Receives the progress of a running transfer or sync: status lines, a counter and the end.
    /// OverwriteProgressStatus replaces the last status line instead of adding one.
    /// </summary>
    public interface IProgressIndicator
    {
        bool IsFinished { get; set; }
        string ProgressStatus { get; set; }
        string OverwriteProgressStatus { set; }
        long CurrentProgressValue { get; set; }
    }
}
