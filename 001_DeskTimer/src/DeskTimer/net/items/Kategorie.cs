using System;

namespace DeskTimer.net.items
{
    /// <summary>
    /// A category that appointments can belong to. Appointments keep the category names.
    /// </summary>
    public class Kategorie
    {
        private static readonly Kategorie _noKategorie = new Kategorie { Id = String.Empty, Name = String.Empty };

        public string Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Stands for "no category": an appointment without categories has it.
        /// </summary>
        public static Kategorie NoKategorie
        {
            get { return _noKategorie; }
        }
    }
}
