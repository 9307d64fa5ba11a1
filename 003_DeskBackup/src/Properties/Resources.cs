using System.Drawing;
using System.Resources;

namespace DeskBackup.Properties
{
    /// <summary>
    /// Die Bilder der Werkzeugleiste (Resources.resx).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource name. After renaming the namespace or the
        /// resx, every getter returns null.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager("DeskBackup.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Restore
        {
            // An unknown name gives null from GetObject, so the getter returns null.
            get { return (Bitmap)ResourceManager.GetObject("Restore"); }
        }

        internal static Bitmap Backup
        {
            get { return (Bitmap)ResourceManager.GetObject("Backup"); }
        }

        internal static Bitmap floppy_disk
        {
            get { return (Bitmap)ResourceManager.GetObject("floppy_disk"); }
        }

        internal static Bitmap help
        {
            get { return (Bitmap)ResourceManager.GetObject("help"); }
        }
    }
}
