/*
 * Drives SwissbitTestForm in tests: the constructor creates empty TSE folders in a fresh temporary
 * directory and points SWISSBIT_TSE_DIR at them. Click invokes a private handler by reflection
 * while a timer answers the modal dialogs it opens. Messages and the answer queue are reset on
 * each Click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RetailForce.Fiscalisation.Implementation.Germany.Tse;
using Swissbit;
using SwissbitTest;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SwissbitTest.Tests
{
    /// <summary>
    /// The form on stand-in TSEs in a temporary folder. Click calls a handler; every modal dialog
    /// that it opens is closed, its text noted in Messages, with the next answer typed first where
    /// the dialog waits for input.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        /// <summary>
        /// A GUID keeps each driver's folder separate; Dispose deletes it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "swissbit-" + Guid.NewGuid().ToString("N"));
        public readonly SwissbitTestForm Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The answer that presses Cancel in an input dialog, as does a dialog with no answer left.
        /// </summary>
        public const string Cancel = null;
        private readonly Queue<string> _answers = new Queue<string>();

        /// <summary>
        /// Empty folders have no tse.xml, so ReadState reports factory credentials. Environment
        /// variables are process-wide, which is why test parallelization is disabled.
        /// </summary>
        public FormDriver(int tses = 1)
        {
            for (var i = 1; i <= tses; i++)
                Directory.CreateDirectory(Path.Combine(Dir, "tse", "tse" + i));
            Directory.CreateDirectory(Desktop);
            Environment.SetEnvironmentVariable("SWISSBIT_TSE_DIR", Path.Combine(Dir, "tse"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Desktop);
            Form = new SwissbitTestForm();
            Form.Show();
            Get<ComboBox>("cmbTse").SelectedIndex = 0;
        }

        public string Desktop => Path.Combine(Dir, "Desktop");

        /// <summary>
        /// Find sorts folder paths as strings, so with ten or more TSEs "tse10" comes before
        /// "tse2".
        /// </summary>
        public SwissbitTse Device => SwissbitTse.Find().First();

        /// <summary>
        /// Read from disk on each access, so it shows the latest stored state.
        /// </summary>
        public TseState Tse => Device.ReadState();

        /// <summary>
        /// True while nothing was sent to the first TSE: each operation stores its state.
        /// </summary>
        public bool Untouched => !File.Exists(Path.Combine(Dir, "tse", "tse1", "tse.xml"));

        public TseStatusInformation Status => (TseStatusInformation)Get<PropertyGrid>("grdStatus").SelectedObject;

        /// <summary>
        /// Searches nested controls; Single throws when the name matches none or several.
        /// </summary>
        public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

        public string this[string name]
        {
            get => Get<Control>(name).Text;
            set => Get<Control>(name).Text = value;
        }

        public void Click(string handler, params string[] answers)
        {
            Messages.Clear();
            _answers.Clear();
            foreach (var answer in answers)
                _answers.Enqueue(answer);
            // The form timer ticks on the UI thread, so it keeps running inside a dialog's modal
            // loop while the handler blocks.
            using (var timer = new Timer { Interval = 20 })
            {
                // ToList takes a copy, because answering closes dialogs and changes OpenForms.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(Answer);
                timer.Start();
                try
                {
                    typeof(SwissbitTestForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { null, EventArgs.Empty });
                }
                catch (TargetInvocationException e)
                {
                    // Unwrapped so tests see the handler's own exception; a wrong handler name
                    // fails earlier with NullReferenceException.
                    throw e.InnerException;
                }
            }
        }

        private void Answer(Form dialog)
        {
            // Falls back to the title when the dialog type has no msgbox_text field.
            Messages.Add(dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as string ?? dialog.Text);
            if (dialog.ActiveControl is TextBox || dialog.ActiveControl is ComboBox)
            {
                // A null answer fails the pattern, so Cancel and an empty queue both press Cancel;
                // dialogs without input consume no answer.
                if (_answers.Count == 0 || !(_answers.Dequeue() is string answer))
                {
                    dialog.CancelButton.PerformClick();
                    return;
                }
                dialog.ActiveControl.Text = answer;
            }
            if (dialog.AcceptButton is IButtonControl accept)
                accept.PerformClick();
            else
                dialog.Close();
        }

        public void Dispose()
        {
            // The form is disposed before its folder is deleted.
            Form.Dispose();
            Directory.Delete(Dir, true);
        }
    }
}
