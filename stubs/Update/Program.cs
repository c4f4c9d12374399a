// Stand-in for the maker's updater program (Update.exe). The header bar's update button
// (HeaderBarViewModel.UpdateClick) starts it beside the program with "key~value;key~value;..."
// (MainAppName, CurVersion, NewVersion, ...). It downloads and installs nothing: it shows the
// values it was given.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Update
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string text = string.Join(Environment.NewLine, string.Join(" ", args).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '~' }, 2))
                .Select(pair => pair[0] + ": " + (pair.Length > 1 ? pair[1] : string.Empty)));
            MessageBox.Show(text, "Update");
        }
    }
}
