/*
 * Runs the test form as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace SwissbitTest
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new SwissbitTestForm());
        }
    }
}
