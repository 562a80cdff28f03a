using System;
using System.Windows.Forms;

namespace MeldeNex.InfWorkshop
{
    /// <summary>
    /// Starts MeldeNex InfWorkshop.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
