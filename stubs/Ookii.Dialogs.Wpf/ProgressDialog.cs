// Stand-in for Ookii.Dialogs.Wpf.ProgressDialog (the Windows shell's progress dialog): a Windows
// Forms window on its own UI thread, so the caller can work on its thread and report progress.
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Ookii.Dialogs.Wpf
{
    public class ProgressDialog : Component
    {
        private readonly ManualResetEvent _shown = new ManualResetEvent(false);
        private Form _form;
        private Label _textLabel;
        private Label _descriptionLabel;
        private ProgressBar _bar;
        private Button _cancel;
        private volatile bool _cancellationPending;
        private Exception _windowError;

        private string _text;
        private string _description;
        private bool _showCancelButton = true;

        public string WindowTitle { get; set; }
        public bool MinimizeBox { get; set; } = true;
        /// <summary>
        /// ShowTimeRemaining, and ProgressBarStyle below, are stored but never read here. The bar
        /// is always continuous, whereas the shell dialog that Ookii wraps can show a marquee bar
        /// and an estimate of time left.
        /// </summary>
        public bool ShowTimeRemaining { get; set; }
        public bool UseCompactPathsForText { get; set; }
        public bool UseCompactPathsForDescription { get; set; }

        public string Text
        {
            get => _text;
            set { _text = value; OnForm(() => _textLabel.Text = value); }
        }

        public string Description
        {
            get => _description;
            set { _description = value; OnForm(() => _descriptionLabel.Text = value); }
        }

        public bool ShowCancelButton
        {
            get => _showCancelButton;
            set { _showCancelButton = value; OnForm(() => _cancel.Visible = value); }
        }

        public ProgressBarStyle ProgressBarStyle { get; set; } = ProgressBarStyle.ProgressBar;

        /// <summary>
        /// Set once the user pressed Cancel or closed the window.
        /// </summary>
        public bool CancellationPending => _cancellationPending;

        /// <summary>
        /// Opens the window without blocking the caller.
        /// </summary>
        public void Show()
        {
            if (_form != null)
            {
                throw new InvalidOperationException("The progress dialog is already shown.");
            }
            var thread = new Thread(RunWindow) { IsBackground = true, Name = "ProgressDialog" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            _shown.WaitOne();
            if (_windowError != null)
            {
                throw new InvalidOperationException("The progress window could not be opened.", _windowError);
            }
        }

        public void ReportProgress(int percentProgress)
        {
            OnForm(() => _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, percentProgress)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var form = _form;
                OnForm(() => form.Close());
                _form = null;
            }
            base.Dispose(disposing);
        }

        private void RunWindow()
        {
            try
            {
                OpenWindow();
            }
            catch (Exception e)
            {
                _windowError = e;
                _form = null;
            }
            finally
            {
                _shown.Set();
            }
        }

        private void OpenWindow()
        {
            _form = new Form
            {
                Text = WindowTitle ?? string.Empty, Width = 420, Height = 170, MinimizeBox = MinimizeBox,
                MaximizeBox = false, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen
            };
            _textLabel = new Label { Left = 10, Top = 10, Width = 390, Text = _text ?? string.Empty, AutoEllipsis = UseCompactPathsForText };
            _descriptionLabel = new Label { Left = 10, Top = 35, Width = 390, Text = _description ?? string.Empty, AutoEllipsis = UseCompactPathsForDescription };
            _bar = new ProgressBar { Left = 10, Top = 60, Width = 390, Minimum = 0, Maximum = 100, Style = System.Windows.Forms.ProgressBarStyle.Continuous };
            _cancel = new Button { Left = 320, Top = 95, Text = "Cancel", Visible = _showCancelButton };
            _cancel.Click += (s, e) => _cancellationPending = true;
            _form.FormClosing += (s, e) => _cancellationPending = true;
            _form.Controls.AddRange(new Control[] { _textLabel, _descriptionLabel, _bar, _cancel });
            _form.Shown += (s, e) => _shown.Set();
            Application.Run(_form);
        }

        private void OnForm(Action action)
        {
            var form = _form;
            if (form == null || form.IsDisposed || !form.IsHandleCreated)
            {
                return;
            }
            try
            {
                form.BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // The window closed in between.
            }
        }
    }
}
