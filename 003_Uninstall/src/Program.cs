/*
 * Deletes the Vbuster.lnk shortcut from the desktop if it exists, ignoring any arguments.
 */
using System;
using System.IO;

namespace Uninstall
{
    class Program
    {
        static void Main(string[] args)
        {
            // Resolves the current user's desktop, not the shared public desktop.
            string des = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            if (File.Exists(des +"\\Vbuster.lnk"))
            {
                File.Delete(des + "\\Vbuster.lnk");
            }
        }
    }
}
