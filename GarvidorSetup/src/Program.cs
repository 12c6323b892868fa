/*
 * Starts the setup program on an STA thread: it turns on visual styles, sets default TextRenderer
 * text drawing before any window exists, then runs a SetupForm until that window closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarvidorSetup
{
    static class Program
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SetupForm());
        }
    }
}
