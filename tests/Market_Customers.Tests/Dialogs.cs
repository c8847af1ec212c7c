using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Market_Customers.Tests
{
    /// <summary>Answers the modal dialogs a job shows, by clicking their button with the given text, or
    /// closing them when they have none.</summary>
    public static class Dialogs
    {
        /// <summary>Runs the job and returns the texts of the dialogs it showed.</summary>
        public static List<string> Answer(string buttonText, Action job)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Mono's message box draws its text itself and keeps it in msgbox_text.
                    string message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
                    texts.Add(string.Join("|", new[] { message }.Concat(All(form).Select(c => c.Text)).Where(t => !string.IsNullOrEmpty(t))));
                    Button button = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == buttonText);
                    if (button != null)
                        button.PerformClick();
                    else
                        form.Close();
                }
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }
    }
}
