using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Answers the next modal dialog a job opens, as a user would, from the dialog's own message loop.
    /// </summary>
    public static class Dialogen
    {
        /// <param name="klaar">Answers only once this holds for the dialog (e.g. its grid is filled).</param>
        public static void Beantwoord<T>(Action<T> antwoord, Func<T, bool> klaar = null) where T : Form
        {
            Beantwoord(f => f is T && (klaar == null || klaar((T)f)), f => antwoord((T)f));
        }

        /// <summary>
        /// Presses a button of the next message box.
        /// </summary>
        public static void BeantwoordMelding(DialogResult knop)
        {
            Beantwoord(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = knop);
        }

        /// <summary>
        /// Waits for a job while this thread keeps pumping, so that a notice the job shows after its first await (on
        /// another thread) is still answered by this thread's timer.
        /// </summary>
        public static T Wacht<T>(Task<T> taak)
        {
            while (!taak.IsCompleted) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            return taak.Result;
        }

        private static void Beantwoord(Func<Form, bool> soort, Action<Form> antwoord)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialoog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && soort(f));
                if (dialoog == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                antwoord(dialoog);
            };
            timer.Start();
        }
    }
}
