/*
 * Runs the scanfinger form when the first argument is "scan", and the savefinger form otherwise.
 */
using System;
using System.Windows.Forms;

namespace smartfinger
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(args.Length > 0 && args[0] == "scan" ? (Form)new scanfinger() : new savefinger());
        }
    }
}
