/*
 * Gates features on the host process: advanced options count as available inside a process named
 * devenv or once the internal flag is set, and a notice can be shown that then blocks for about
 * three seconds.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;

namespace TalvaVel
{
    public class Win32Caps
    {
        internal static bool _supportsAdvancedOptions = false;

        public Win32Caps()
        {
        }

        public static bool SupportsAdvancedOptions
        {
            get
            {
                // The answer is false only when both the process-name check and the flag fail;
                // either one alone is enough.
                if (!bln() && !_supportsAdvancedOptions)
                {
                    return false;
                }
                return true;
            }
        }

        public static void ShowUnsupportedMessage()
        {
            MessageBox.Show("This DLL is to be used internally with Platform Studio.", "Unsupported Function", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            string metric;
            float current = Environment.TickCount;
            metric = " ";
            int count = 1;
            do
            {
                metric = metric + metric;
                count = checked(count + 1);
            }
            while (count <= 27);
            // Busy-waits until TickCount is at least 3000 ms past the start value, holding the
            // calling thread.
            do
            {
            }
            while (!(Environment.TickCount - current >= 3000));
        }

        internal static bool bln()
        {
            // An exact, case-sensitive match on the current process name.
            return Operators.CompareString(Process.GetCurrentProcess().ProcessName, ("devenv"), false) == 0;
        }
    }
}
