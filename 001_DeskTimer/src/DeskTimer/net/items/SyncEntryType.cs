namespace DeskTimer.net.items
{
    /// <summary>
    /// The kind of data a sync entry carries: appointments (0) or todos (1). The value is part of
    /// resource keys ("sprev_type_0"). The other names are aliases used by older callers and
    /// stored files; they parse to the same two values.
    /// </summary>
    public enum SyncEntryType
    {
        Appointment = 0,
        Todo = 1,

        APPOINTMENT = Appointment,
        Event = Appointment,
        File = Appointment,
        APPLICATION = Appointment,
        Termine = Appointment,
        bidirectional = Appointment,

        TODO = Todo,
        ToDo = Todo,
        Todos = Todo,
        Aufgaben = Todo,
        aufgaben = Todo,
        onlydesktimer = Todo
    }
}
