using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.net.items.desktimer.serializer;

using DeskConnect.synchronize;

namespace DeskConnect.items.connector.desktimer
{
    public class DeskTimerTodoXmlConnector : IConnector, IRemoteConnector
    {
        // Konverter zum Lesen und Schreiben der Daten im XML-Hauptformat
        private readonly TodoContainer _todoContainer;
        private readonly DeskTimerTodoXmlSerializer _deskTimerTodoXmlSerializer;
        
        public String FilterComment { get; private set; }
        public SyncFilter SyncFilter { get; set; }
        
        
        // Container, in dem die Aufgaben gespeichert werden
        public TodoContainer TodoContainer { get { return _todoContainer; } }

        // The appointment members of IConnector: this connector holds todos only.
        DeskTimer.net.items.desktimer.appointment.AppointmentContainer IConnector.AppointmentContainer { get { throw new NotSupportedException(); } }
        bool IConnector.ReadTermineSecure(string dateiname) { throw new NotSupportedException(); }
        public DeskTimerTodoXmlSerializer DeskTimerTodoXmlSerializer { get { return _deskTimerTodoXmlSerializer; } }



        /// <summary>
        /// Field initializers run before the constructor body, so this encoding is already set when
        /// the serializer is created there.
        /// </summary>
        private readonly System.Text.Encoding _writeencoding = System.Text.Encoding.GetEncoding("ISO-8859-1");
        
         /**
        * Erzeugt einen neuen Konverter.
        */
        public DeskTimerTodoXmlConnector(KategorieContainer kategorieContainer)
        {
            _todoContainer = new TodoContainer(kategorieContainer);
            _deskTimerTodoXmlSerializer = new DeskTimerTodoXmlSerializer(_writeencoding);
        }

        /// <summary>
        /// Liest Aufgaben ein
        /// </summary>
        /// <param name="inputstream">der InputStream, aus dem gelesen werden soll</param>
        public bool ReadAufgaben(Stream inputstream)
        {
            return _deskTimerTodoXmlSerializer.ReadAufgaben(inputstream, _todoContainer);
        }

        public bool ReadAufgabenSecure(string dateiname)
        {
            // The serializer reports failure through a non-null return value; that value is logged
            // and turned into false, and null means success.
            var readerror = _deskTimerTodoXmlSerializer.ReadAufgabenSecure(dateiname, _todoContainer);

            if (readerror != null)
            {
                Log.Error(readerror);
                return false;
            }

            return true;
        }

        public void WriteAufgabenSecure(string trmpath)
        {
            _deskTimerTodoXmlSerializer.WriteAufgabenSecure(trmpath, _todoContainer );
        }

        public void WriteAufgabenSecure(string trmpath, LinkedList<SyncStatistikEntry> idlist )
        {
            // FileMode.Create creates the file or truncates an existing one.
            Stream outputstream = new FileStream(trmpath, FileMode.Create);

            if (outputstream == null)
            {
                throw new Exception("Datei " + trmpath + " konnte nicht erzeugt werden.");
            }

            try
            {
                WriteAufgaben(outputstream, idlist);
            }
            finally
            {
                outputstream.Close();
            }
        }


        /// <summary>
        /// Schreibt Aufgaben
        /// </summary>
        /// <param name="outputstream">der OutputStream, aus dem geschrieben werden soll</param>
        public bool WriteAufgaben(Stream outputstream)
        {

            return _deskTimerTodoXmlSerializer.WriteAufgaben(outputstream, _todoContainer);
        }

        /// <summary>
        /// Schreibt Aufgaben
        /// </summary>
        /// <param name="outputstream">der OutputStream, aus dem geschrieben werden soll</param>
        public bool WriteAufgaben(Stream outputstream, LinkedList<SyncStatistikEntry> idlist)
        {
            List<Todo> selectedtodos = new List<Todo>();

            foreach (var aufgabe in _todoContainer.Aufgaben)
            {
                if (aufgabe.Id == null)
                {
                    throw new Exception("Speicherung fehlgeschlagen. Termin hat keine ID");
                }

                bool found = false;
                if (idlist == null)   // das komplette Kalenderlist
                    found = true;
                else
                {
                    foreach (var identry in idlist)
                    {
                        if (identry == null)
                            continue;

                        if (aufgabe.Id.Equals(identry.ID))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (found)
                    selectedtodos.Add(aufgabe);
            }

            return _deskTimerTodoXmlSerializer.WriteAufgaben(outputstream, selectedtodos);
        }


        public bool InitializeConnect()
        {
            return true;
        }

        public void Disconnect()
        {
            // do nothing
        }

        public int EntryCount
        {
            get
            {
                // A null or empty container reports zero; otherwise this is the container's own
                // count.
                if (_todoContainer == null || _todoContainer.Count == 0 )
                {
                    return 0;
                }
                else
                {
                    return _todoContainer.Count;
                }
            }
        }

        public ISyncEntry GetEntry(int nr)
        {
            // Indexes outside 0 to Count-1 return null instead of throwing.
            if (_todoContainer == null || _todoContainer.Count == 0 || nr >= _todoContainer.Count || nr < 0)
            {
                return null;
            }

            var eti = _todoContainer.Aufgaben.GetEnumerator();
            Todo todoentry = null;
            int count = 0;
            while (eti.MoveNext())
            {
                if (nr == count)
                {
                    todoentry = eti.Current;
                    break;
                }

                count++;
            }

            if (todoentry == null)
                return null;


            var synentry = new SyncEntry();
            {
                synentry.Id = todoentry.Id;
                synentry.Changed = todoentry.Geaendert;
                synentry.Count = nr;
                synentry.Name = todoentry.Name;
                synentry.EntryStart = DateTime.MinValue; 
                synentry.EntryEnd = DateTime.MinValue;
                synentry.SourceData = todoentry;
            }

            return synentry;
        }

        public ISyncEntry GetEntry(string id)
        {
            if (_todoContainer == null || _todoContainer.Count == 0 || string.IsNullOrEmpty(id))
            {
                return null;
            }

            var eti = _todoContainer.Aufgaben.GetEnumerator();
            Todo todoentry = null;
            int count = 0;
            while (eti.MoveNext())
            {
                if (eti.Current != null)
                {
                    if ( eti.Current.Id == id )
                    {
                        todoentry = eti.Current;
                        break;
                    }

                    count++;
                }
            }


            if (todoentry == null)
                return null;

            var synentry = new SyncEntry();
            {
                synentry.Id = todoentry.Id;
                synentry.Changed = todoentry.Geaendert;
                synentry.Count = count;
                synentry.Name = todoentry.Name;
                synentry.EntryStart = DateTime.MinValue;
                synentry.EntryEnd = DateTime.MinValue;
                synentry.SourceData = todoentry;
            }

            return synentry;
        }


        public bool ConvertToDeskTimer(List<ISyncEntry> termine, ISyncEntry desktimersyncentry)
        {
            // Each remote entry is applied in turn to the same target entry. Individual results
            // are ignored and true is always returned.
            for (int i = 0; i < termine.Count; i++)
            {
                ConvertToDeskTimer(termine[i], desktimersyncentry);
            }

            return true;
        }

        public bool ConvertToDeskTimer(ISyncEntry syncentryremote, ISyncEntry dtsyncentry)
        {
            var desktimeraufgabe = dtsyncentry.SourceData as Todo;
            if (desktimeraufgabe == null)
                return false;

            var remote = syncentryremote.SourceData as Todo;

            if (remote == null)
            {
                remote = _todoContainer.GetAufgabe(syncentryremote.Id);

                if ( remote == null )
                {
                    throw new Exception("Aufgabe mit id " + syncentryremote.Id + " nicht gefunden");
                }
            }

            desktimeraufgabe.Create(remote);

            return true;
        }


        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry syncentryremote, ISyncEntry dtsyncentry)
        {
            var desktimeraufgabe = dtsyncentry.SourceData as Todo;

            Todo remote = null;
            if (syncentryremote != null)
                remote = syncentryremote.SourceData as Todo;

            if (remote == null)
            {
                remote = new Todo();

                syncentryremote = new TodoISyncEntry(remote);

                ConvertToDeskTimer(dtsyncentry, syncentryremote);
                _todoContainer.AddAufgabe(remote, false);
            }
            else
            {
                remote.Create(desktimeraufgabe);

                syncentryremote.Changed = remote.Geaendert;
            }

            // The result always holds exactly one entry, either the given one or the newly created
            // wrapper.
            var list = new List<ISyncEntry>();
            list.Add(syncentryremote);
            return list;
        }



        public bool RemoveEntryById(string id)
        {
            // A null or empty container or an empty id gives false without asking the container;
            // otherwise the container's result is returned.
            if (_todoContainer == null || _todoContainer.Count == 0 || string.IsNullOrEmpty(id) )
            {
                return false;
            }

            return _todoContainer.RemoveAufgabe(id);

        }

        /// <summary>
        /// Only entries whose Id is found in this container can pass; a null entry or an unknown Id
        /// fails the filter.
        /// </summary>
        public bool CheckFilter(ISyncEntry syncentryremote)
        {
            if (syncentryremote != null)
            {
                var todoentry = _todoContainer.GetAufgabe(syncentryremote.Id);

                if (todoentry != null)
                {
                    return CheckFilter(todoentry);
                }
            }

            return false;
        }

        private bool CheckFilter(Todo todoentry)
        {
            var passed = true;

            if ( SyncFilter != null )
            {
                if (SyncFilter.Private && todoentry.IsPrivat)
                {
                    passed = false;
                    FilterComment = "private";
                }

                if (SyncFilter.NotPrivate && !todoentry.IsPrivat)
                {
                    passed = false;
                    FilterComment = "notprivate";
                }
            }

            return passed;
        }



        public void ApplyConversion(ISyncEntry syncentryremote)
        {
        }


        /// <summary>
        /// Every entry is reported as syncable and updatable; there are no per-entry restrictions.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry)
        {
            return true;
        }


        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry)
        {
            return true;
        }


        public ISyncEntry AddNewEntry(IRemoteConnector remotesync, ISyncEntry syncentryremote)
        {
            var remote = new Todo();

            var dtsyncentry = new TodoISyncEntry(remote);

            if (remotesync.ConvertToDeskTimer(syncentryremote, dtsyncentry))
            {
                _todoContainer.AddAufgabe(remote, false);
                
                return dtsyncentry;
            }

            return null;
        }
        /// <summary>
        /// log4net Logger instance.
        /// </summary>
        private static readonly log4net.ILog Log
            = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    }
}
