using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Timers;
using System.Windows.Markup.Localizer;
using System.Windows.Documents;

//Prety simple uninstaller, for the Apofthegmata program, its not pretty, but it does the work.
namespace Uninstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //Simple timer, to provide more readable text to the user.
        System.Timers.Timer tm;

        //Bitmap image, loaesd as resource.
        BitmapImage image;
        //tick counter.
        int counter;
        //Registry key holding the application settings.
        static RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Apofthegmata");
        public MainWindow()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// Checks if the Aposphtegmata application is running.
        /// </summary>
        /// <returns>True if exists, false if not.</returns>
        private bool IsAppRunning(string appName)
        {
            // Matches by process name without the .exe extension, across every process running on
            // this machine.
            Process[] processes = Process.GetProcessesByName(appName);
            return processes.Length > 0;
        }
        //make the title txt have the coorect text
        private void main_Loaded(object sender, RoutedEventArgs e)
        {
            txtPlaisio.Text = "ΑΠΕΓΚΑΤΑΣΤΑΣΗ";
            txtInfo.Text = "Αυτή η κίνηση θα διαγράψει όλες τις ρυθμίσεις και όλα τα αρχεία που δημιούργησε η εφαρμογή 'Αποφθέγματα'.\nΔεν θα διαγράψει τον φάκελο της εφαρμογής και την συντόμευση της αν υπάρχει στην επιφάνεια εργασίας.";

        }

        /// <summary>
        /// Kill the Apofthegmata program if it is running.
        /// </summary>
        /// <returns> A string containing text, if the Aposphtegmata application ran ot not.</returns>
        private string KillAPofthegmata()
        {
            try {
                // Not finding the process is shown with the error icon, and the later steps still
                // run either way.
                if (!IsAppRunning("ApofthegmataGR"))
                {
                    image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                    imgCloseApp.Source = image;
                    txtPlaisio.Text = "ΑΠΕΝΕΡΓΟΠΟΙΗΣΗ ΕΦΑΡΜΟΓΗΣ";
                    return "Η εφαρμογή δεν βρέθηκε στις διεργασίες.";
                }
                else
                {
                    string[] processesToKill = { "ApofthegmataGR" };
                    foreach (string process in processesToKill)
                    {
                        Process[] localAll = Process.GetProcessesByName(process);
                        foreach (Process p in localAll)
                        {
                            // Kill throws if the process has already exited or access is denied,
                            // and the catch below then reports the whole step as failed, even if
                            // some instances were already ended.
                            p.Kill();
                        }
                    }
                    image = new BitmapImage(new Uri("pack://application:,,,/ok.png"));
                    imgCloseApp.Source = image;
                    txtPlaisio.Text = "ΑΠΕΝΕΡΓΟΠΟΙΗΣΗ ΕΦΑΡΜΟΓΗΣ";
                    return "Η εφαρμογή απενεργοποιήθηκε.";
                }
            }
            catch (Exception ) {
                image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                imgCloseApp.Source = image;
                txtPlaisio.Text = "ΑΠΕΝΕΡΓΟΠΟΙΗΣΗ ΕΦΑΡΜΟΓΗΣ";
                return "Δεν μπορέσαμε να απενεργοποιήσουμε την εφαρμογή.";
            }

        }

        //Restores the original or the saved background image as wallpaper.
        private string ReturnOriginalImage()
        {
            try {
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string backgroundImagePath = GetbackgroundImagePath();
                // The saved original lives inside the Lornevel folder that DeleteFiles removes at
                // tick 11, so this step has to run before that one.
                string imagePath = localAppData + @"\Lornevel\Eco\Resources\OriginalImage.jpg";

                if (File.Exists(imagePath))
                {
                    // A failed set lands in the catch below, which shows the error.
                    if (!Wallpaper.Set(imagePath, Wallpaper.Style.Stretched)) throw new IOException();
                    image = new BitmapImage(new Uri("pack://application:,,,/ok.png"));
                    imgRestoreImage.Source = image;
                    txtPlaisio.Text = "ΕΠΑΝΑΦΟΡΑ ΦΩΤΟΓΡΑΦΙΑΣ";
                    return "Έγινε επαναφορά της αρχικής φωτογραφίας.";
                }
                else if(backgroundImagePath != "")
                {
                    // Fallback is the path stored under backgroundImagePath, read here before
                    // Deletesettings removes the key at tick 7.
                    if (!Wallpaper.Set(backgroundImagePath, Wallpaper.Style.Stretched)) throw new IOException();
                    image = new BitmapImage(new Uri("pack://application:,,,/ok.png"));
                    imgRestoreImage.Source = image;
                    txtPlaisio.Text = "ΕΠΑΝΑΦΟΡΑ ΦΩΤΟΓΡΑΦΙΑΣ";
                    return "Έγινε επαναφορά της αποθηκευμένης φωτογραφίας.";
                }
                else
                {
                    image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                    imgRestoreImage.Source = image;
                    txtPlaisio.Text = "ΕΠΑΝΑΦΟΡΑ ΦΩΤΟΓΡΑΦΙΑΣ";
                    return "Δεν μπορέσαμε να βρούμε την αρχική φωτογραφία.\nΕίτε έχει διαγραφεί, είτε δεν έχει οριστεί.";
                }     
            }
            catch (Exception) {
                image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                imgRestoreImage.Source = image;
                txtPlaisio.Text = "ΕΠΑΝΑΦΟΡΑ ΦΩΤΟΓΡΑΦΙΑΣ";
                return "Κάτι πήγε στραβά με την επαναφορά φωτογραφίας. ";
            }

        }

        /// <summary>
        /// Getting the registry data for the background image path.
        /// </summary>
        /// <returns>String of the image path.</returns>
        private string GetbackgroundImagePath()
        {
            // key is opened read-only once, when the class is first used. It is null if the subkey
            // did not exist then and is never reopened, so a key created later is not seen.
            if (key != null)
            {
                // A missing value and a non-string value both give an empty string, which
                // ReturnOriginalImage treats as no saved path.
                return key.GetValue("backgroundImagePath") as string ?? "";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Deletes all the files (folders) of the application.
        /// </summary>
        /// <returns>String with the result of the deletion of the files.</returns>
        private string DeleteFiles()
        {
            string lornevelPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Lornevel";

            if (Directory.Exists(lornevelPath))
            {
                try {
                    // Any failure, access denied included, shows the error text and icon.
                    Directory.Delete(lornevelPath, recursive: true);
                    image = new BitmapImage(new Uri("pack://application:,,,/ok.png"));
                    imgDeleteFiles.Source = image;
                    txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΑΡΧΕΙΩΝ";
                    return "Τα αρχεία διαγραφήκαν με επιτυχία.";
                }
                catch (Exception ) {
                    image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                    imgDeleteFiles.Source = image;
                    txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΑΡΧΕΙΩΝ";
                    return "Κάτι πήγε στραβά με την διαγραφή των αρχείων.";
                }
            }
            else
            {
                image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                imgDeleteFiles.Source = image;
                txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΑΡΧΕΙΩΝ";
                return "Δεν βρέθηκαν αρχεία της εφαρμογής.";
            }

        }
    
        //Deletes the registry directory of the program.
        private string Deletesettings() {
            try {
                if (key != null)
                {
                    // DeleteSubKeyTree throws if the subkey is already gone, which lands in the
                    // catch and shows the error icon.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Apofthegmata");
                    // The static key is closed after deletion and not reopened, so
                    // GetbackgroundImagePath must already have run by now.
                    key.Close();
                    image = new BitmapImage(new Uri("pack://application:,,,/ok.png"));
                    imgDeleteSettings.Source = image;
                    txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΡΥΘΜΙΣΕΩΝ";
                    return "Οι ρυθμίσεις διαγράφηκαν με επιτυχία.";
                }
                else
                {
                    image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                    imgDeleteSettings.Source = image;
                    txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΡΥΘΜΙΣΕΩΝ";
                    return "Δεν βρέθηκαν ρυθμίσεις της εφαρμογής.";
                }
            }
            catch (Exception) {
                image = new BitmapImage(new Uri("pack://application:,,,/error.png"));
                imgDeleteSettings.Source = image;
                txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΡΥΘΜΙΣΕΩΝ";
                return "Κάτι πήγε στραβά με την διαγραφή των ρυθμίσεων.";
            }

        }


        //Click event for the button.
        private void btnDeleteApp_Click(object sender, RoutedEventArgs e)
        {
            string btnText = btnDeleteApp.Content as string;
            if (btnText != null)
            {
                switch (btnText)
                {
                    // The button label is the state. These three strings must match the Content
                    // values set in XAML and in Tm_Elapsed, or a click falls to default and does
                    // nothing.
                    case "Έναρξη":
                        btnDeleteApp.Content = "Παύση";
                        // A new timer is made on every resume, but counter keeps its value, so
                        // after a pause the sequence continues from the tick it reached instead of
                        // restarting.
                        tm = new System.Timers.Timer();
                        tm.Interval = 1000;
                        tm.Elapsed += Tm_Elapsed;
                        tm.AutoReset = true;
                        tm.Enabled = true; 
                        break;
                    case "Παύση":
                        // tm is always set here, since the label only reads Παύση after the Έναρξη
                        // case created the timer.
                        tm.Stop();
                        btnDeleteApp.Content = "Έναρξη";
                        break;
                    case "Έξοδος":
                        Application.Current.Shutdown();
                        break;

                    default:
                        break;
                }
            }

        }
    
        /// <summary>
        /// Deletes the enterance of the program from startup.
        /// </summary>
        private void DeleteFromStartUpProgramm()
        {
            try {

                txtPlaisio.Text = "ΔΙΑΓΡΑΦΗ ΡΥΘΜΙΣΕΩΝ";
                // OpenSubKey returns null if Run is missing, and the resulting exception is
                // swallowed, so this step never reports its own result and shares the settings
                // title.
                RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (rkey.GetValue("Apofthegmata") != null)
                {
                    // With false, a value removed between the check and this call does not throw.
                    rkey.DeleteValue("Apofthegmata", false);
                }
            }
            catch (Exception ) {

            }
        }
        //Timer tick logic.
        private void Tm_Elapsed(object sender, ElapsedEventArgs e)
        {
            try {
                // Elapsed runs on a thread-pool thread, so counter is bumped here and every UI
                // change goes through Dispatcher.Invoke. Each tick keeps its own number, so a tick
                // that waits for a busy UI thread still runs its step. With the 1000 ms interval,
                // tick N comes about N seconds after Start, counting only time the timer ran.
                int tick = System.Threading.Interlocked.Increment(ref counter);
                Dispatcher.Invoke(() =>
                {
                    // The order matters. The app is stopped first, the wallpaper is restored at
                    // tick 4 while the settings key and OriginalImage.jpg still exist, settings go
                    // at tick 7 and the data folder only at tick 11. The ticks in between leave
                    // the last result on screen.
                    switch (tick)
                    {
                        case 1:
                            txtInfo.Text = this.KillAPofthegmata();
                            break;
                        case 4:
                            txtInfo.Text = this.ReturnOriginalImage();
                            break;
                        case 7:
                            // The autostart entry is removed first and its outcome is not shown.
                            // Deletesettings then sets the text and icon for this tick.
                            DeleteFromStartUpProgramm();
                            txtInfo.Text = this.Deletesettings();
                            break;
                        case 11:
                            txtInfo.Text = this.DeleteFiles();
                            break;
                        case 14:
                            txtPlaisio.Text = "ΤΕΛΟΣ ΑΠΕΓΚΑΤΑΣΤΑΣΗΣ";
                            txtInfo.Text = "Η διαδικασία ολοκληρώθηκε.";
                            btnDeleteApp.Content = "Έξοδος";
                            // Stopping here leaves counter at 14, so no step runs twice and the
                            // button only offers exit.
                            tm.Stop();
                            break;
                        default:
                            break;
                    }
                });
            }
            catch (Exception) {
            }


        }
    }
}
