using System;
using System.Drawing;
using System.Windows.Forms;
using DeskTimer.net.helper;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Shows the steps of a connection test or download that runs on a worker thread. The worker
    /// sets Status (each value becomes a line) and HasEnded; the dialog takes them over on its own
    /// thread and closes at the end when CloseOnFinish is set.
    /// </summary>
    public class TestConnectionStatus : Form, IStatus
    {
        private readonly TextBox _textBox;
        private readonly Button _button;
        private readonly Timer _timer;
        /// <summary>
        /// Guards _status, _lines and _hasEnded, which the worker thread writes and the timer reads
        /// on the UI thread.
        /// </summary>
        private readonly object _lock = new object();
        private string _status = "";
        private string _lines = "";
        private bool _hasEnded;

        public TestConnectionStatus()
        {
            Size = new Size(460, 260);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            _textBox = new TextBox
                           {
                               Multiline = true,
                               ReadOnly = true,
                               ScrollBars = ScrollBars.Vertical,
                               Location = new Point(10, 10),
                               Size = new Size(425, 170),
                               Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                           };
            _button = new Button
                          {
                              Text = Properties.Sprache.global_button_okay,
                              Location = new Point(355, 190),
                              Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                              DialogResult = DialogResult.OK
                          };
            Controls.Add(_textBox);
            Controls.Add(_button);
            AcceptButton = _button;

            // The dialog polls every 200 ms on its own thread, so the worker never touches the
            // controls.
            _timer = new Timer { Interval = 200 };
            _timer.Tick += delegate { ShowState(); };
            // The timer runs only between Load and FormClosed, so no tick runs without a window.
            Load += delegate { _timer.Start(); };
            FormClosed += delegate { _timer.Stop(); };
        }

        public string Status
        {
            get { lock (_lock) return _status; }
            set
            {
                lock (_lock)
                {
                    // null is shown as an empty line. Every set appends a line, even when the text
                    // repeats.
                    _status = value ?? "";
                    _lines += (_lines.Length > 0 ? Environment.NewLine : "") + _status;
                }
            }
        }

        public bool HasEnded
        {
            get { lock (_lock) return _hasEnded; }
            set { lock (_lock) _hasEnded = value; }
        }

        public bool CloseOnFinish { get; set; }

        private void ShowState()
        {
            string lines;
            bool ended;
            lock (_lock)
            {
                lines = _lines;
                ended = _hasEnded;
            }
            // The text is assigned only when it changed, so the caret and scroll position are not
            // reset on every tick.
            if (_textBox.Text != lines)
            {
                _textBox.Text = lines;
                _textBox.SelectionStart = lines.Length;
                _textBox.ScrollToCaret();
            }
            // The wait cursor shows while the worker is still running.
            UseWaitCursor = !ended;
            if (ended && CloseOnFinish)
            {
                // The timer stops before DialogResult is set, because setting it closes the modal
                // dialog and no further tick should follow.
                _timer.Stop();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
