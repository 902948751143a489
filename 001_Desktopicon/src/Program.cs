/*
 * Creates a desktop shortcut named Vbuster.lnk that launches Interface.exe, replacing any shortcut
 * already there, through the Windows Script Host shell. Both branches set the same properties;
 * they differ only in deleting the old file first.
 */
using System;
using System.Windows.Forms;
using System.IO;
using IWshRuntimeLibrary;

namespace Desktopicon
{
    class Program
    {
        static void Main(string[] args)
        {
            // The target, icon and working directory all come from the process's current
            // directory, so they follow wherever the program was started from.
            string sPath = Directory.GetCurrentDirectory();
            string sTarget = sPath +"\\"+ "Interface.exe";
            string sDesktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            IWshShell shell = new WshShell();
            IWshShortcut shortcut;
            if (System.IO.File.Exists(sDesktop + "\\" + "Vbuster.lnk") == true)
            {
                // Deleting first means the shortcut is built fresh rather than loaded from the
                // existing file.
                System.IO.File.Delete(sDesktop + "\\" + "Vbuster.lnk");
                shortcut = (IWshShortcut)shell.CreateShortcut(sDesktop + "\\" + "Vbuster.lnk");
                shortcut.TargetPath = sTarget;
                shortcut.Description = "Vbuster interface";
                shortcut.IconLocation = sPath+"\\vb.ico";
                shortcut.WorkingDirectory = sPath;
                // Nothing is written to disk until Save is called.
                shortcut.Save();
            }
            else
            {
                shortcut = (IWshShortcut)shell.CreateShortcut(sDesktop + "\\" + "Vbuster.lnk");
                shortcut.TargetPath = sTarget;
                shortcut.Description = "Vbuster interface";
                shortcut.IconLocation = sPath + "\\vb.ico";
                shortcut.WorkingDirectory = sPath;
                shortcut.Save();
            }
        }
    }
}
