/*
 * Sets the desktop wallpaper from an image file. The public Set loads the file and hands the image
 * to the private overload, which saves it as a bitmap in the temp folder, writes the style values
 * under the user's Control Panel\Desktop key, and then applies the bitmap through
 * SystemParametersInfo. The private overload disposes the image on both success and failure, and
 * any exception makes Set return false instead of throwing.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;


namespace Uninstaller
{
    //Wallpaper set fucntions
    public class Wallpaper
    {

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        public static extern int SystemParametersInfo(
            uint action,
            uint uParam,
            string vParam,
            uint winIni);

        //Fields
        public static readonly uint SPI_SETDESKWALLPAPER = 0x14;
        public static readonly uint SPIF_UPDATEINIFILE = 0x01;

        /// <summary>
        /// OR-ed with SPIF_UPDATEINIFILE into 0x03, so the new wallpaper is both saved to the user
        /// profile and broadcast as a settings change.
        /// </summary>
        public static readonly uint SPIF_SENDWININICHANGE = 0x02;
        public enum Style : int
        {
            Tiled,
            Centered,
            Stretched
        }

        public static bool Set(string filePath, Style style)
        {
            bool bRetVal = false;

            try
            {
                // A missing or unreadable file throws inside FromFile and leaves the result false.
                bRetVal = Set(Image.FromFile(System.IO.Path.GetFullPath(filePath)), style);
            }
            catch
            {
            }

            return bRetVal;
        }

        private static bool Set(Image image, Style style)
        {
            bool bRetVal = false;

            try
            {
                //Save the file to disk for set the wallpaper
                string path = Path.Combine(Path.GetTempPath(), "wallpaper.bmp");
                // The fixed name means each call overwrites the bitmap from the previous call.
                image.Save(path, ImageFormat.Bmp);

                //retrieve the registry for the user
                using RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);

                //Writes the style for the wallpaper
                switch (style)
                {
                    // Stretched writes "2" and "0", Centered writes "1" and "0", and Tiled or any
                    // other value writes "1" and "1".
                    case Style.Stretched:
                        key.SetValue(@"WallpaperStyle", 2.ToString());
                        key.SetValue(@"TileWallpaper", 0.ToString());
                        break;
                    case Style.Centered:
                        key.SetValue(@"WallpaperStyle", 1.ToString());
                        key.SetValue(@"TileWallpaper", 0.ToString());
                        break;
                    case Style.Tiled:
                    default:
                       key.SetValue(@"WallpaperStyle", 1.ToString());
                       key.SetValue(@"TileWallpaper", 1.ToString());
                        break;
                }

                //set de wallpaper
                    SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);

                bRetVal = true;
                image.Dispose();
            }
            catch
            {
                image.Dispose();
            }

            return bRetVal;
        }
    }
}
