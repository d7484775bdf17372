/*
 * Lets the user choose between the current desktop wallpaper and the default picture as the
 * background for the generated wallpaper. On construction it copies the default picture from the
 * program's own Resources folder into the local resources folder if it is missing. It then reads
 * the current wallpaper path through SystemParametersInfo, copies that file to OriginalImage.jpg
 * and shows both pictures. A click on either picture stores the matching path under
 * backgroundImagePath, records that a choice was made and closes the window; closing it any other
 * way shuts down the application.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ApofthegmataGR
{
    public partial class WelcomePage : Window
    {
        private string wallpaperFilePath;
        string appDirectory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        string TempImagePath;
        bool choise;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static public extern int SystemParametersInfo(int uAction, int uParam, StringBuilder lpvParam, int fuWinIni);

        public WelcomePage()
        {
            InitializeComponent();
            txtinfo.Text = "Διάλεξε ποια φωτογραφία θα εμφανίζεται στην επιφάνεια εργασίας.";
            LoadDesktopBackgroundImage();
        }

        private void LoadDesktopBackgroundImage()
        {
            try
            {
                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                string ResourcesPath = localAppData + "\\Lornevel\\Eco\\Resources";

                if(!File.Exists(ResourcesPath + "\\Apofthegmata.jpg"))
                {
                    File.Copy(appDirectory + "\\Resources\\Apofthegmata.jpg", ResourcesPath + "\\Apofthegmata.jpg");
                }

                // The buffer holds 260 characters, and its capacity is passed along with it so the
                // call knows how much it may write.
                StringBuilder imagePath = new StringBuilder(260);

                SystemParametersInfo(115, imagePath.Capacity, imagePath, 0);

                wallpaperFilePath = imagePath.ToString();

                if (!string.IsNullOrEmpty(wallpaperFilePath))
                {
                    TempImagePath = ResourcesPath + "\\OriginalImage.jpg";

                    // File.Copy without overwrite throws if the target exists, so an earlier copy
                    // is removed first.
                    if (File.Exists(TempImagePath))
                    {
                        File.Delete(TempImagePath);   
                    }

                    // The path stored by imgBackGround_MouseLeftButtonDown points at this copy,
                    // not at the wallpaper's own file.
                    File.Copy(wallpaperFilePath, TempImagePath);

                    BitmapImage desktopBackground = new BitmapImage(new Uri(wallpaperFilePath));

                    imgBackGround.Source = desktopBackground;
                }

                if (!string.IsNullOrEmpty(ResourcesPath + "\\Apofthegmata.jpg"))
                {

                    BitmapImage desktopBackground = new BitmapImage(new Uri(ResourcesPath + "\\Apofthegmata.jpg"));

                    imgDefaultBackground.Source = desktopBackground;
                }
            }
            catch (Exception ex)
            {
                // After any failure the current-wallpaper picture is dimmed and disabled, so it
                // can no longer be clicked; the default picture is shown only if its step was
                // reached.
                MessageBox.Show(ex.Message);
                imgBackGround.IsEnabled = false;
                imgBackGround.Opacity = 0.5;
            }
        }

        private void imgBackGround_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RegistrySettings.SetStringValue("backgroundImagePath", TempImagePath);
            choise = true;
            this.Close();
        }

        private void imgDefaultBackground_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An empty stored path makes SetBackground use the default picture.
            RegistrySettings.SetStringValue("backgroundImagePath", "");
            choise = true;
            this.Close();
        }

        private void MainWelcome_Closing(object sender, CancelEventArgs e)
        {
            // choise is set only by the two click handlers, so closing the window without picking
            // ends the whole application.
            if (!choise)
            {
                App.Current.Shutdown();
            }
        }
    }
}
