using System;
using System.Collections.Generic;

namespace DeskTimer.net.items
{
    /// <summary>
    /// The categories known to one file of appointments or todos, by name.
    /// </summary>
    public class KategorieContainer
    {
        private readonly Dictionary<string, Kategorie> _kategorien = new Dictionary<string, Kategorie>();

        public Kategorie GetKategorie(string name)
        {
            Kategorie kategorie;
            return name != null && _kategorien.TryGetValue(name, out kategorie) ? kategorie : null;
        }

        /// <summary>
        /// Adds the category unless one of that name is known; a category without Id gets one.
        /// </summary>
        public void AddKategorie(Kategorie kategorie)
        {
            if (kategorie == null || kategorie.Name == null || _kategorien.ContainsKey(kategorie.Name))
                return;
            if (String.IsNullOrEmpty(kategorie.Id))
                kategorie.Id = IdGenerator.CreateId();
            _kategorien.Add(kategorie.Name, kategorie);
        }
    }
}
