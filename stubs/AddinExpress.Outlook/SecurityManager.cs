// Stand-in for the Add-in Express Outlook security manager: a small local replacement so DeskConnect
// runs without it. The Outlook stand-in shows no security prompts, so this only keeps the switch.
using System;

namespace AddinExpress.Outlook
{
    public class SecurityManager
    {
        private object _outlook;
        private bool _disableOomWarnings;

        /// <summary>Attaches the manager to a running Outlook application object.</summary>
        public void ConnectTo(object outlookApplication)
        {
            if (outlookApplication == null) throw new ArgumentNullException("outlookApplication");
            _outlook = outlookApplication;
        }

        /// <summary>Turns the object model guard prompts off (true) or on again; needs ConnectTo first.</summary>
        public bool DisableOOMWarnings
        {
            get { return _disableOomWarnings; }
            set
            {
                if (_outlook == null && value) throw new InvalidOperationException("SecurityManager is not connected to Outlook.");
                _disableOomWarnings = value;
            }
        }
    }
}
