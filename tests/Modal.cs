using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Answers the modal dialogs that a call opens, as a user would: a Forms timer on the test's
    /// thread hands the newest open dialog to the next step, closes every MessageBox and keeps its
    /// text, and closes whatever is still open once the steps are used up.
    /// </summary>
    internal sealed class Modal : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Queue<Action<Form>> steps;
        private readonly Timer timer = new Timer { Interval = 50 };
        private bool busy;

        public Modal(params Action<Form>[] steps)
        {
            this.steps = new Queue<Action<Form>>(steps);
            timer.Tick += delegate
            {
                Form top = null;
                foreach (Form form in Application.OpenForms)
                {
                    top = form;
                }
                if (top == null)
                {
                    return;
                }
                FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(top));
                    top.Close();
                }
                else if (busy)
                {
                    return;
                }
                else if (this.steps.Count > 0)
                {
                    // Run outside the tick, so the timer goes on ticking in a MessageBox the step opens.
                    Action<Form> step = this.steps.Dequeue();
                    busy = true;
                    top.BeginInvoke((MethodInvoker)delegate
                    {
                        step(top);
                        busy = false;
                    });
                }
                else
                {
                    top.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Fills the named boxes, then presses the dialog's OK button.
        /// </summary>
        public static Action<Form> Ok(params string[] boxAndText)
        {
            return form =>
            {
                for (int i = 0; i < boxAndText.Length; i += 2)
                {
                    form.Controls[boxAndText[i]].Text = boxAndText[i + 1];
                }
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        public static readonly Action<Form> Cancel = form => ((Button)form.CancelButton).PerformClick();

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
