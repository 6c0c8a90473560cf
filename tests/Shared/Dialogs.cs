using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>What the tests' small programs share: a window's controls, and a save dialog answered as a user would.</summary>
internal static class Dialogs
{
    public static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (var grandChild in All(child)) yield return grandChild;
        }
    }

    /// <summary>Answers the save dialog that opens next: types the file name and presses Save.</summary>
    public static void AnswerSaveDialog(string file)
    {
        var before = Application.OpenForms.Cast<Form>().ToList();
        var answer = new Timer { Interval = 300 };
        answer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
            if (dialog == null) return;
            answer.Stop();
            var all = All(dialog).ToList();
            all.OfType<ComboBox>().First(c => c.Visible && c.Enabled && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
        };
        answer.Start();
    }
}
