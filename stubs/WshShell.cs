/*
 * Stand-in for the Windows Script Host shell object, which this machine lacks. CreateShortcut
 * gives a shortcut for a path, and its Save writes a plain text file at that path holding the
 * target, description and icon location.
 */
namespace IWshRuntimeLibrary
{
    using System.IO;

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut { fullName = pathLink };
        }
    }

    class WshShortcut : IWshShortcut
    {
        public string fullName;

        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllLines(fullName, new string[] { "TargetPath=" + TargetPath, "Description=" + Description, "IconLocation=" + IconLocation });
        }
    }
}
