// Stand-in for the Garvidor viewer, the program that GarvidorSetup installs. The viewer is another
// program and not part of this project; this window only shows the path it was handed (the "%1"
// of the commands the setup registers) and the folder it was started in.
using System;
using System.Windows.Forms;

namespace Garvidor
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "Garvidor", Width = 480, Height = 160 };
            form.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = "File: " + (args.Length > 0 ? args[0] : "(none)") + Environment.NewLine +
                       "Working folder: " + Environment.CurrentDirectory
            });
            Application.Run(form);
        }
    }
}
