using System;

namespace DeskTimer.net.items.desktimer.todo
{
    /// <summary>
    /// A todo (Aufgabe) of the desk calendar. DateTime.MinValue stands for "no date".
    /// </summary>
    [Serializable]
    public class Todo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Bemerkung { get; set; }
        public bool IsPrivat { get; set; }
        public DateTime Erstellt { get; set; }
        public DateTime Geaendert { get; set; }
        public DateTime FaelligDate { get; set; }
        public DateTime ActivationDate { get; set; }
        public DateTime FinishingDate { get; set; }
        /// <summary>
        /// 0 = none, else 1 (highest) to 9.
        /// </summary>
        public int Prioritaet { get; set; }

        /// <summary>
        /// These tests rely on MinValue as "no date", which the serializer keeps by omitting such
        /// dates.
        /// </summary>
        public bool HasFaelligDate
        {
            get { return FaelligDate != DateTime.MinValue; }
        }

        public bool HasActivationDate
        {
            get { return ActivationDate != DateTime.MinValue; }
        }

        public bool HasFinishingDate
        {
            get { return FinishingDate != DateTime.MinValue; }
        }

        /// <summary>
        /// Copies every value of source into this todo.
        /// </summary>
        public void Create(Todo source)
        {
            // All values are strings, bool, DateTime or int, so the copy shares nothing mutable
            // with source. A new property must be added here too, or copies lose it.
            Id = source.Id;
            Name = source.Name;
            Bemerkung = source.Bemerkung;
            IsPrivat = source.IsPrivat;
            Erstellt = source.Erstellt;
            Geaendert = source.Geaendert;
            FaelligDate = source.FaelligDate;
            ActivationDate = source.ActivationDate;
            FinishingDate = source.FinishingDate;
            Prioritaet = source.Prioritaet;
        }
    }
}
