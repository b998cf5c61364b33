/*
 * Lets tests drive WinForms code from the test thread. Get and Click reach controls by reflecting
 * on the owner's fields, and Pump runs the message loop for a fixed time. A Ui instance polls
 * every 50 ms for a new visible modal form, records its caption and message in Dialogs, then posts
 * its answer handler to that form. Because a modal dialog blocks the click that opened it, the
 * timer keeps ticking inside the dialog's own loop, and that is where the answer runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PCNetMonitor.Tests
{
    /// <summary>
    /// Drives the program's forms as a user does: clicks controls, pumps messages, and answers
    /// each modal dialog that opens (keeping its caption and message to assert on).
    /// </summary>
    internal sealed class Ui : IDisposable
    {
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// Each dialog that has been answered stays in this set, so a form that is still closing on
        /// a later tick is not answered twice.
        /// </summary>
        private readonly HashSet<Form> m_seen = new HashSet<Form>();
        public readonly List<string> Dialogs = new List<string>();

        // The handler answers a dialog; by default it is closed.
        public Ui(Action<Form> answer = null)
        {
            m_timer.Tick += (s, e) =>
            {
                // The last matching open form is the most recently shown one, which is the
                // innermost modal dialog when dialogs are nested.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !m_seen.Contains(f));
                if (dialog == null)
                {
                    return;
                }
                m_seen.Add(dialog);
                // Message forms keep their text in a private msgbox_text field; forms without that
                // field are recorded with an empty message.
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Dialogs.Add(dialog.Text + ": " + (text == null ? "" : text.GetValue(dialog)));
                // BeginInvoke defers the answer until this tick handler returns, so a handler that
                // opens another modal dialog does not block the timer.
                dialog.BeginInvoke(new Action(() => (answer ?? (f => f.Close()))(dialog)));
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }

        public static T Get<T>(object owner, string name)
        {
            // GetField returns null for an unknown name, so a wrong name surfaces as a
            // NullReferenceException here.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string name)
        {
            Control control = Get<Control>(owner, name);
            if (control is LinkLabel)
            {
                // LinkLabel has no PerformClick, so its protected OnLinkClicked is invoked with
                // the first link to raise LinkClicked.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(control, new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)control).Links[0]) });
                return;
            }
            ((Button)control).PerformClick();
        }

        public static void Pump(int milliseconds)
        {
            // DoEvents processes pending messages, timer ticks included, on the test thread, and
            // the short sleep keeps the wait loop from spinning the CPU.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
