/*
 * Starts the program. A named mutex keyed on the product name detects a copy that is already
 * running, and the user may end this start or carry on. The main form runs only after both startup
 * checks pass, and as shown both return true.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Downloader
{
    /// <summary>
    /// Entry point that allows one running copy unless the user chooses to keep this start
    /// alongside the existing one.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Held in a static field so the mutex stays reachable, and owned when newly created, for
        /// as long as the main form runs.
        /// </summary>
        private static Mutex instanceMutex;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            bool isCreatedNew;
            // initiallyOwned is true, but ownership is granted only when isCreatedNew comes back
            // true. A second copy that carries on runs without owning the mutex.
            instanceMutex = new Mutex(true, Application.ProductName + "_{9C66F55D-9516-444c-B282-53B921789681}", out isCreatedNew);
            if (isCreatedNew)
            {
                Application.EnableVisualStyles();
            }
            else
            {
                // Shown only when another copy already owns the mutex; Yes ends this start.
                DialogResult answer = MessageBox.Show(null, "软件正在运行，需要终止吗?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    return;
                }
                Application.EnableVisualStyles();
            }
            Application.SetCompatibleTextRenderingDefault(false);
            if (CheckEnvironment())
            {
                if (CheckRuntime())
                {
                    Application.Run(new MainForm());
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckEnvironment()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckRuntime()
        {
            return true;
        }

    }
}
