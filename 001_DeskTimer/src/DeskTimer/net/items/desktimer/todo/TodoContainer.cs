using System;
using System.Collections.Generic;

namespace DeskTimer.net.items.desktimer.todo
{
    /// <summary>
    /// Holds all todos of one file, in insertion order, each Id once.
    /// </summary>
    public class TodoContainer
    {
        private readonly List<Todo> _aufgaben = new List<Todo>();
        private readonly Dictionary<string, Todo> _aufgabenhash = new Dictionary<string, Todo>();
        private readonly KategorieContainer _kategoriecontainer;

        public TodoContainer(KategorieContainer kategoriecontainer)
        {
            _kategoriecontainer = kategoriecontainer;
        }

        public ICollection<Todo> Aufgaben
        {
            get { return _aufgaben; }
        }

        public int Count
        {
            get { return _aufgaben.Count; }
        }

        public void Clear()
        {
            _aufgaben.Clear();
            _aufgabenhash.Clear();
        }

        public Todo GetAufgabe(string id)
        {
            Todo aufgabe;
            return id != null && _aufgabenhash.TryGetValue(id, out aufgabe) ? aufgabe : null;
        }

        /// <summary>
        /// Adds the todo as AppointmentContainer.AddTermin adds an appointment: one without Id, or
        /// with an Id already here when replace is not set, gets a new Id (then true is returned);
        /// with replace the old todo of that Id is removed first.
        /// </summary>
        public bool AddAufgabe(Todo aufgabe, bool replace)
        {
            bool eigen = false;
            if (String.IsNullOrEmpty(aufgabe.Id) || (_aufgabenhash.ContainsKey(aufgabe.Id) && !replace))
            {
                do
                {
                    aufgabe.Id = IdGenerator.CreateId();
                } while (_aufgabenhash.ContainsKey(aufgabe.Id));
                eigen = true;
            }
            else if (_aufgabenhash.ContainsKey(aufgabe.Id))
                RemoveAufgabe(aufgabe.Id);
            _aufgaben.Add(aufgabe);
            _aufgabenhash.Add(aufgabe.Id, aufgabe);
            return eigen;
        }

        public bool RemoveAufgabe(string id)
        {
            Todo aufgabe = GetAufgabe(id);
            if (aufgabe == null)
                return false;
            _aufgabenhash.Remove(id);
            return _aufgaben.Remove(aufgabe);
        }
    }
}
