// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary), a COM library of
// Windows that is not available here. A shortcut is saved as plain text, one Name=value line
// for each of its four properties.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        object CreateShortcut(string pathLink);
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShell : IWshShell
    {
        /// <summary>
        /// Any path is accepted here; the real CreateShortcut fails unless the path ends in .lnk or
        /// .url.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return (new WshShortcut(pathLink));
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        #region private fields
        private string _FullName;
        private string _TargetPath;
        private string _Description;
        private string _IconLocation;
        private string _WorkingDirectory;
        #endregion

        public WshShortcut(string fullName)
        {
            _FullName = fullName;
        }

        #region public properties
        public string TargetPath
        {
            get { return (_TargetPath); }
            set { _TargetPath = value; }
        }

        public string Description
        {
            get { return (_Description); }
            set { _Description = value; }
        }

        public string IconLocation
        {
            get { return (_IconLocation); }
            set { _IconLocation = value; }
        }

        public string WorkingDirectory
        {
            get { return (_WorkingDirectory); }
            set { _WorkingDirectory = value; }
        }
        #endregion

        public void Save()
        {
            File.WriteAllLines(_FullName, new[] { "TargetPath=" + TargetPath, "Description=" + Description, "IconLocation=" + IconLocation, "WorkingDirectory=" + WorkingDirectory });
        }
    }
}
