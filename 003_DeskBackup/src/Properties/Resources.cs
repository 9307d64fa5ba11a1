using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DeskBackup.Properties
{
    /// <summary>
    /// Die Bilder der Werkzeugleiste (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("DeskBackup.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap Restore
        {
            get { return (Bitmap)ResourceManager.GetObject("Restore", Culture); }
        }

        internal static Bitmap Backup
        {
            get { return (Bitmap)ResourceManager.GetObject("Backup", Culture); }
        }

        internal static Bitmap floppy_disk
        {
            get { return (Bitmap)ResourceManager.GetObject("floppy_disk", Culture); }
        }

        internal static Bitmap help
        {
            get { return (Bitmap)ResourceManager.GetObject("help", Culture); }
        }
    }
}
