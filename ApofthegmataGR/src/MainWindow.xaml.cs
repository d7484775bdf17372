/*
 * Runs as a hidden window that owns a system-tray icon and, on a timer, picks a quote from an
 * encrypted SQLite database and hands it to the background window for display. The constructor
 * seeds registry settings through RegistrySettings, prepares the resources folder and the startup
 * entry, then starts UpDateTimer. On each tick the stored day is checked; when it differs and
 * daily change is on, ReadDataBase decrypts a temporary copy of the database, randomText draws an
 * id not yet in the hidden ids list file, and the chosen text and date are written back to the
 * registry. The "Apofthegmata" value in the current user's Run key doubles as the daily-change
 * switch that the tray menu toggles. Each tick also re-checks the stored product key and adds or
 * removes the product-key menu item.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace ApofthegmataGR
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by CheckIfIsTrial; false until the first tick has checked the key.
        /// </summary>
        public static bool IsPaid;
        /// <summary>
        /// Row count of the quote table, set by ReadDataBase before randomText uses it as the upper
        /// bound of its draws.
        /// </summary>
        int numperOfRecords;
        /// <summary>
        /// Writable handle to the current user's Run key; the presence of the "Apofthegmata" value
        /// here is read both as autostart and as the switch for daily quote changes (UpDateIsEnable
        /// and the menu headers).
        /// </summary>
        readonly RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
        SQLiteConnection conn;
        string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// Path of the decrypted working copy of the database; filled in by the constructor and
        /// deleted after each tick and on closing.
        /// </summary>
        string dbTempPath = "";
        /// <summary>
        /// Encrypted source database beside the executable, copied to dbTempPath before each read.
        /// </summary>
        string dbPath = AppDomain.CurrentDomain.BaseDirectory + @"\data.db";
        /// <summary>
        /// The first tick fires after 700 ms, then the tick handler stretches the interval to an
        /// hour.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer UpDateTimer;
        readonly System.Windows.Forms.NotifyIcon notifier = new();
        /// <summary>
        /// Product-key menu item, created once by AddMenuItem; non-null means it has been created.
        /// </summary>
        MenuItem mnt;
        /// <summary>
        /// Tray context menu taken from the window's resources, assigned in notifier_MouseDown.
        /// </summary>
        ContextMenu notifierMenu;
        public MainWindow()
        {

            dbTempPath = localAppDataPath + @"\Lornevel\Eco\Resources\TEMP.db";
            // Must run before any GetIntValue call, since GetIntValue casts the "id" value
            // straight to int and needs the DWord written here.
            RegistrySettings.CreateSettings();
            // Creates the folder that holds the temp database, the ids list and the images before
            // anything writes there.
            CreateTempDirectory();
            InitializeComponent();
            // Uses id 0 as the first-use marker, so it runs before any tick can replace the id.
            CheckIfPathIsCorrect();
            // On first use this blocks the constructor until the modal welcome dialog closes.
            waitForAchoise();
            mainNotify.Loaded += main_Loaded; // notifier in xaml
            notifier.MouseDown += notifier_MouseDown;
            notifier.MouseDoubleClick += Notifier_MouseDoubleClick;
            notifier.Icon = Properties.Resources.Ico;
            notifier.Text = "Αποφθέγματα";
            notifier.Visible = true;
            // The window itself stays hidden; the user works through the tray icon and its menu.
            Visibility = Visibility.Hidden;
            UpDateTimer = new System.Windows.Threading.DispatcherTimer();
            UpDateTimer.Interval = TimeSpan.FromMilliseconds(700);
            UpDateTimer.Tick += UpDateTimer_Tick;
            UpDateTimer.Start();
        }

        /// <summary>
        /// The "id" value stays at the 0 seeded by CreateSettings until a quote id is stored, so
        /// the welcome dialog appears only while it is 0.
        /// </summary>
        void waitForAchoise()
        {

            int id = RegistrySettings.GetIntValue("id");
            if (id == 0)
            {
                var welcomepage = new WelcomePage();
                welcomepage.ShowDialog();

            }
        }
        /// <summary>
        /// The background image is copied from the Resources folder next to the executable only
        /// when the folder did not exist yet, so a deleted copy inside an existing folder is not
        /// restored.
        /// </summary>
        void CreateTempDirectory()
        {
            string localAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string path = localAppPath + @"\Lornevel\Eco\Resources";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                var applocation = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                if (!File.Exists(path + @"\Apofthegmata.jpg"))
                {
                    File.Copy(applocation + @"\Resources\Apofthegmata.jpg", path + @"\Apofthegmata.jpg");
                }

            }
        }
        private void main_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Setting Interval here makes every tick after the first an hour apart, so a new day is
        /// noticed within about an hour of midnight. The whole body is wrapped so that an exception
        /// here does not reach the dispatcher.
        /// </summary>
        private void UpDateTimer_Tick(object sender, EventArgs e)
        {
            try
            {

                UpDateTimer.Interval = TimeSpan.FromMinutes(60);
                if (CheckDate())
                {
                    // A new quote is picked only when the day changed and the Run value exists;
                    // otherwise the stored text and date stay as they are and the next tick checks
                    // again.
                    if (UpDateIsEnable())
                    {
                        // ReadDataBase returns "" on any failure, and that empty string is still
                        // stored and the date still set.
                        string text = ReadDataBase();
                        RegistrySettings.SetStringValue("Text", text);
                        RegistrySettings.SetStringValue("Date", DateTime.Now.ToString("dd/MM"));
                        // The registry values are written before the background window is shown.
                        var setbackground = new SetBackground();
                        setbackground.Show();
                    }

                }
                // Forces a collection and waits for finalizers before the temporary database is
                // deleted below, so objects left from ReadDataBase are finalized first.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The product-key check runs on every tick, whether or not a quote was picked.
                CheckIfIsTrial();
                try
                {
                    // A failed delete is ignored and tried again on the next tick; ReadDataBase
                    // also deletes any leftover before copying.
                    if (File.Exists(dbTempPath))
                    {
                        File.Delete(dbTempPath);

                    }

                }
                catch (Exception)
                {
                }

            }
            catch (Exception)
            {

            }

        }

        private void Notifier_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// On a right click the tray menu opens and its second item (index 1) gets a header chosen
        /// from whether the Run value exists, matching what mntkarfitswma_Click will do on the next
        /// click; the menu is also kept in notifierMenu.
        /// </summary>
        private void notifier_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    notifierMenu = (ContextMenu)mainNotify.FindResource("NotifierContextMenu");
                    notifierMenu.IsOpen = true;
                    MenuItem menu = (MenuItem)notifierMenu.Items[1];
                    if (rkApp.GetValue("Apofthegmata") != null)
                    {
                        menu.Header = "Να μην αλλάζει το απόφθεγμα";
                    }
                    else
                    {
                        menu.Header = "Να αλλάζει το απόφθεγμα κάθε μέρα";
                    }
                }

            }
            catch (Exception)
            {

            }




        }

        /// <summary>
        /// Quit item: ends the WPF application, taking the tray host with it.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();

        }

        /// <summary>
        /// Opens the settings window unless a window named "mainIniti" is already open.
        /// </summary>
        private void mntsettings_Click(object sender, RoutedEventArgs e)
        {
            if (!FindOpenWindows.IsWindowOpen<Window>("mainIniti"))
            {
                var initMain = new InitializeBackgroudd();
                initMain.Show();
            }
        }

        /// <summary>
        /// Toggles the Run value: adding it, with the current executable path, turns on both
        /// autostart and daily changes; deleting it turns both off. DeleteValue with false does not
        /// throw if the value is already gone, and the header names the action of the next click.
        /// </summary>
        private void mntkarfitswma_Click(object sender, RoutedEventArgs e)
        {
            const string ValueName = "Apofthegmata";
            MenuItem mnt = (MenuItem)sender;
            if (rkApp.GetValue(ValueName) == null)
            {
                rkApp.SetValue(ValueName, AppPath());
                mnt.Header = "Να μην αλλάζει το απόφθεγμα";
            }
            else
            {
                rkApp.DeleteValue(ValueName, false);
                mnt.Header = "Να αλλάζει το απόφθεγμα κάθε μέρα";
            }
        }

        /// <summary>
        /// The replacement targets the two characters backslash and n, not a newline character; the
        /// result is both copied and shown.
        /// </summary>
        private void mntCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            string clipboard = RegistrySettings.GetStringValue("Text").Replace(@"\n", " ");
            System.Windows.Clipboard.SetText(clipboard);
            System.Windows.MessageBox.Show(clipboard, "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Copies the last rendered background to the desktop. File.Copy does not overwrite, so an
        /// existing target raises IOException. The filters handle only a missing source and an
        /// existing target; any other exception leaves this handler. FileNotFoundException is
        /// tested first because it is itself an IOException.
        /// </summary>
        private void mntCopyImage_Click(object sender, RoutedEventArgs e)
        {
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string sourceFile = localAppDataPath + @"\Lornevel\Eco\Resources\background.png";
            try
            {
                File.Copy(sourceFile, desktopPath + @"\Apofthegmata_Image.png");
            }
            catch (System.IO.FileNotFoundException) when (!File.Exists(sourceFile))
            {
                MessageBox.Show("Η φωτογραφία έχει διαγραφεί ή μετακινηθεί.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (IOException) when (System.IO.File.Exists(desktopPath + @"\\Apofthegmata_Image.png"))
            {
                MessageBox.Show("Υπάρχει ήδη ένα αρχείο με το ίδιο όνομα.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Opens About unless a window named "MainAbout" is already open.
        /// </summary>
        private void mntAbout_Click(object sender, RoutedEventArgs e)
        {
            if (!FindOpenWindows.IsWindowOpen<Window>("MainAbout"))
            {
                var _about = new About();

                _about.Show();
            }
        }

        /// <summary>
        /// Attached only to the product-key item built in AddMenuItem; opens the key entry form.
        /// </summary>
        private void Mnt_Click(object sender, RoutedEventArgs e)
        {
            var frmProduckKey = new FrmProductKey();
            frmProduckKey.Show();
        }

        /// <summary>
        /// Returns an id in 1..numperOfRecords that is not yet in the ids file and appends it, -1
        /// when no fresh id was drawn, or 0 after showing an exception message. numperOfRecords
        /// must already be set, as ReadDataBase does.
        /// </summary>
        int randomText()
        {
            try
            {
                string localAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string pathtoIdslist = localAppPath + @"\Lornevel\Eco\Resources\IdsList.txt";
                // Makes sure the list file exists with its "0;" seed before it is read.
                CreateIdsFile(pathtoIdslist);
                Random random = new();
                int id = 0;
                List<int> Ids = new();
                using (StreamReader reader = new(pathtoIdslist))
                {

                    // Only the first line is read; the file is one ";"-separated line ending in
                    // ";", so the last split item is empty and skipped. Example: "0;3;7;" gives
                    // Ids 0, 3 and 7.
                    foreach (var item in reader.ReadLine().Split(';'))
                    {
                        if (item != "")
                        {
                            Ids.Add(Convert.ToInt32(item));
                        }

                    };
                }

                // The number of attempts equals the list length, seed included, so a fresh list
                // gives exactly one draw. Example: 10 records and the list "0;1;...;9;" give 10
                // draws from 1..10, each hitting the only unused id 10 with chance 1/10, so -1 can
                // come back although an id remains.
                for (int i = 0; i < Ids.Count; i++)
                {
                    // The upper bound of Next is exclusive, so ids run from 1 to numperOfRecords
                    // inclusive; 0 is never drawn, so the seed entry never matches a draw.
                    id = random.Next(1, numperOfRecords + 1);
                    if (!Ids.Contains(id))
                    {
                        // Appends the chosen id so later calls skip it until the list is reset.
                        using (StreamWriter writer = new(pathtoIdslist, true))
                        {
                            writer.Write(id.ToString() + ";");
                            writer.Dispose();
                        }
                        return id;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// Writes the "0;" seed and hides the file; an existing file is left as it is.
        /// </summary>
        void CreateIdsFile(string path)
        {
            if (!File.Exists(path))
            {
                using (StreamWriter writer = new(path))
                {
                    writer.Write(0.ToString() + ";");
                    writer.Dispose();
                }
                File.SetAttributes(path, FileAttributes.Hidden);
            }
        }
        /// <summary>
        /// Works on a fresh decrypted copy at dbTempPath, counts rows into numperOfRecords, stores
        /// a new id in the registry and returns column 1 of that row; any exception ends in the
        /// empty-string result.
        /// </summary>
        string ReadDataBase()
        {
            string text = "";
            try
            {

                // File.Copy does not overwrite, so a leftover copy is removed first.
                if (File.Exists(dbTempPath))
                {
                    File.Delete(dbTempPath);
                }
                File.Copy(dbPath, dbTempPath);

                // first decrypt the database
                EncryptDatabase.decryptDataBase(dbTempPath);

                SQLiteConnection myconnection = new("Data Source=" + dbTempPath);
                myconnection.Open();


                // The count must be taken before randomText, which draws from 1 up to this number.
                SQLiteCommand cmd = new("SELECT COUNT(*) FROM apofthegmata", myconnection);
                numperOfRecords = Convert.ToInt32(cmd.ExecuteScalar());

                // bgazei ena random id kai to grafei sto listidsDb
                if (RegistrySettings.SetIntValue("id", randomText()) == -1)
                {
                    // Reached when randomText returned -1, which SetIntValue passes through after
                    // storing it. Resetting the list to its seed makes the next randomText a
                    // single draw that cannot collide, as long as the table has rows.
                    string localAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string pathtoIdslist = localAppPath + @"\Lornevel\Eco\Resources\IdsList.txt";
                    // Truncating a hidden file fails, so the attribute is cleared first and set
                    // again afterwards, as in mntRestoreTexts_Click.
                    File.SetAttributes(pathtoIdslist, FileAttributes.Normal);
                    using (StreamWriter writer = new(pathtoIdslist))
                    {
                        writer.Write(0.ToString() + ";");
                        writer.Dispose();
                    }
                    File.SetAttributes(pathtoIdslist, FileAttributes.Hidden);
                    // The second draw replaces the -1 stored above.
                    RegistrySettings.SetIntValue("id", randomText());
                }

                // The id is read back from the registry, so the query uses whatever value was
                // stored above.
                SQLiteCommand sqlite_cmd = new("SELECT * FROM apofthegmata WHERE id=@id", myconnection);
                sqlite_cmd.Parameters.AddWithValue("@id", RegistrySettings.GetIntValue("id"));

                SQLiteDataReader res = sqlite_cmd.ExecuteReader();
                // If the id matches several rows the last one read wins; if none, text stays "".
                while (res.Read())
                {
                    text = res[1].ToString();

                }

                res.Close();
                sqlite_cmd.Dispose();
                cmd.Dispose();
                myconnection.Close();






            }
            catch (Exception)
            {
            }
            return text;
        }
        /// <summary>
        /// True when the stored date differs from today's "dd/MM"; the year is not part of it, and
        /// the "" seed from CreateSettings counts as a new day. Example: a stored "04/03" on 5
        /// March gives true.
        /// </summary>
        bool CheckDate()
        {
            if (RegistrySettings.GetStringValue("Date") != DateTime.Now.ToString("dd/MM"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Daily change counts as on exactly when the Run value exists; a registry error counts as
        /// off.
        /// </summary>
        bool UpDateIsEnable()
        {
            try
            {
                if (rkApp.GetValue("Apofthegmata") == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {

            }

            return false;
        }
        /// <summary>
        /// On first use the Run value is written regardless, turning daily change on; later, an
        /// existing value pointing at another executable path is rewritten, while a missing value
        /// stays missing, so turning the option off holds across restarts.
        /// </summary>
        void CheckIfPathIsCorrect()
        {
            try
            {
                if (RegistrySettings.GetIntValue("id") == 0) // this is the first time that you use the app
                {
                    rkApp.SetValue("Apofthegmata", AppPath());
                }
                if (rkApp.GetValue("Apofthegmata") != null) // if key exist
                {
                    if (!((string)rkApp.GetValue("Apofthegmata")).Equals(AppPath())) // if key is wrong
                    {
                        rkApp.DeleteValue("Apofthegmata", false);
                        rkApp.SetValue("Apofthegmata", AppPath());
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Full path of the running executable, or "" if it cannot be read.
        /// </summary>
        string AppPath()
        {
            try
            {
                return Environment.ProcessPath;
            }
            catch (Exception)
            {


            }
            return "";

        }
        /// <summary>
        /// Takes the product-key item out of the tray menu and detaches its handler; mnt keeps its
        /// reference.
        /// </summary>
        public void RemoveMenuItem()
        {
            try
            {
                ContextMenu mainMenu = (ContextMenu)mainNotify.FindResource("NotifierContextMenu");
                if (mnt != null)
                {
                    mainMenu.Items.Remove(mnt);
                    mnt.Click -= Mnt_Click;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Shows the key purchase page if none is open, then adds the product-key item once; the
        /// mnt check keeps repeated ticks from adding duplicates. Because CheckIfIsTrial calls this
        /// every hour while unpaid, a closed purchase page reappears on the next tick.
        /// </summary>
        private void AddMenuItem()
        {
            try
            {
                if (!FindOpenWindows.IsWindowOpen<BuyKeyPage>(""))
                {
                    var AgoraKleidiProiontosPage = new BuyKeyPage("Αποφθέγματα", "Αυτή η εφαρμογή χρειάζεται κλειδί προϊόντος. Ζήτα ένα Δωρεάν!", "", "BuyKey");
                    AgoraKleidiProiontosPage.Show();
                }
                if (mnt != null)
                {
                    return;
                }

                ContextMenu mainMenu = (ContextMenu)mainNotify.FindResource("NotifierContextMenu");
                // 16-pixel key icon loaded from the application's packed resources.
                Image imgActiveKey = new Image
                {
                    Source = new BitmapImage(new Uri("pack://application:,,,/Resources/key.png", UriKind.RelativeOrAbsolute)),
                    Width = 16,
                    Height = 16
                };

                mnt = new MenuItem
                {
                    Name = "mntKey",
                    Header = "Κλειδί προϊόντος",
                    Icon = imgActiveKey
                };
                mnt.Click += Mnt_Click;
                mainMenu.Items.Add(mnt);
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// A missing key path means unpaid; otherwise the stored "product_key" is decrypted and
        /// must equal the string from GetSerialNumper.getSerialNumper() followed by a fixed suffix.
        /// The result sets IsPaid and removes or adds the product-key item, and any exception
        /// leaves both as they were.
        /// </summary>
        internal void CheckIfIsTrial()
        {
            try
            {
                if (!RegistrySettings.checkIfRegistryExist(@"SOFTWARE\Apofthegmata\karaml\amf\2023"))
                {
                    IsPaid = false;
                    AddMenuItem();
                }
                else
                {
                    string key = RegistrySettings.GetRegistryKey(@"SOFTWARE\Apofthegmata\karaml\amf\2023");// kleidi apo to registro  
                    string key2 = GetSerialNumper.getSerialNumper() + "<PRODUCT_KEY_SALT>";
                    string decriptedKey = Encryption_Decryption.Decrypt(key, "<ENCRYPTION_KEY>", 16);
                    if (decriptedKey == key2) // an to kleidi einai to idio me to serial pointer
                    {
                        IsPaid = true;
                        RemoveMenuItem();
                    }
                    else
                    {
                        IsPaid = false;
                        AddMenuItem();
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Removes the decrypted copy when the window closes.
        /// </summary>
        private void mainNotify_Closing(object sender, CancelEventArgs e)
        {
            if (File.Exists(dbTempPath))
            {
                File.Delete(dbTempPath);
            }
        }

        /// <summary>
        /// After a Yes, restores OriginalImage.jpg from the resources folder if present, else the
        /// saved "backgroundImagePath"; with neither, only a notice is shown. Removing the Run
        /// value afterwards turns off autostart and daily change, so later ticks skip showing
        /// SetBackground over the restored wallpaper.
        /// </summary>
        private void mtnRestoreImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string oldImagePath = RegistrySettings.GetStringValue("backgroundImagePath");
                string origninalImage = localAppDataPath + @"\Lornevel\Eco\Resources\OriginalImage.jpg";
                if (File.Exists(origninalImage))
                {
                    if (ShowYesNoDialog("Αυτή η επιλογή θα επαναφέρει την αρχική φωτογραφία." +
                       "\nΜπορείς όποτε θέλεις να επιστρέψεις στην φωτογραφία των αποφθεγμάτων(Προσαρμογή Φόντου-Ορισμός ως Φόντο)." +
                       "\nΘέλεις να συνεχίσεις;", "Αποφθέγματα"))
                    {
                        Wallpaper.Set(origninalImage, Wallpaper.Style.Stretched);

                        if (rkApp.GetValue("Apofthegmata") != null)
                        {
                            // notifierMenu is assigned only when the tray menu is opened by right
                            // click, which is how this handler is reached.
                            MenuItem menu = (MenuItem)notifierMenu.Items[1];
                            rkApp.DeleteValue("Apofthegmata", false);
                            menu.Header = "Να αλλάζει το απόφθεγμα κάθε μέρα";
                        }
                    }
                }
                else if (oldImagePath != "")
                {
                    if (ShowYesNoDialog("Δεν μπορέσαμε να βρούμε την αρχική φωτογραφία." +
                        "\nΕίτε έχει διαγραφεί, είτε δεν έχει οριστεί." +
                        "\nΑυτή η επιλογή θα επαναφέρει την τελευταία φωτογραφία που αποθήκευσες." +
                          "\nΜπορείς όποτε θέλεις να επιστρέψεις στην φωτογραφία των αποφθεγμάτων(Προσαρμογή Φόντου-Ορισμός ως Φόντο)." +
                          "\nΘέλεις να συνεχίσεις;", "Αποφθέγματα"))
                    {
                        Wallpaper.Set(oldImagePath, Wallpaper.Style.Stretched);
                        if (rkApp.GetValue("Apofthegmata") != null)
                        {
                            MenuItem menu = (MenuItem)notifierMenu.Items[1];
                            rkApp.DeleteValue("Apofthegmata", false);
                            menu.Header = "Να αλλάζει το απόφθεγμα κάθε μέρα";
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Δεν μπορέσαμε να βρούμε την αρχική φωτογραφία." +
                        "\nΕίτε έχει διαγραφεί, είτε δεν έχει οριστεί.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
                }

            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Rewrites the ids list as the seed plus the current id, so every other quote can be drawn
        /// again while the one on show stays excluded. With id 0 nothing is written and no message
        /// appears.
        /// </summary>
        private void mntRestoreTexts_Click(object sender, RoutedEventArgs e)
        {
            int idOfPreviusAnousia = RegistrySettings.GetIntValue("id");
            if (idOfPreviusAnousia != 0)
            {
                var pathtoIdslist = localAppDataPath + @"\Lornevel\Eco\Resources\IdsList.txt";

                File.SetAttributes(pathtoIdslist, FileAttributes.Normal);
                using (StreamWriter writer = new(pathtoIdslist))
                {
                    writer.Write(0.ToString() + ";" + idOfPreviusAnousia.ToString() + ";");
                    writer.Dispose();
                }
                File.SetAttributes(pathtoIdslist, FileAttributes.Hidden);

                MessageBox.Show("Η επαναφορά των αποφθεγμάτων έγινε με επιτυχία.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// True only when the user picks Yes.
        /// </summary>
        private bool ShowYesNoDialog(string message, string title)
        {
            MessageBoxResult result = MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Keeps the app's settings as values under HKCU\Software\Apofthegmata, opened writable once
    /// when the class is first used. Only the names listed in each switch are read or written and
    /// any other name is ignored, so a new setting needs a case in both its getter and its setter.
    /// </summary>
    public static class RegistrySettings
    {
        private static RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Apofthegmata", true);
        /// <summary>
        /// Returns the value passed in even when the name is not listed and nothing was written.
        /// </summary>
        public static string SetStringValue(string Setting, string value)
        {
            switch (Setting)
            {
                case "Text":
                    key.SetValue("Text", value);
                    break;
                case "Date":
                    key.SetValue("Date", value);
                    break;
                case "backgroundImagePath":
                    key.SetValue("backgroundImagePath", value);
                    break;
                case "TextColor":
                    key.SetValue("TextColor", value);
                    break;
                case "TextArial":
                    key.SetValue("TextArial", value);
                    break;

                case "SavedImage":
                    key.SetValue("SavedImage", value);
                    break;

                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// A missing value or a non-string one gives null; an unlisted name gives "".
        /// </summary>
        public static string GetStringValue(string Setting)
        {
            string value = "";
            switch (Setting)
            {
                case "Text":
                    value = key.GetValue("Text") as string;
                    break;
                case "Date":
                    value = key.GetValue("Date") as string;
                    break;
                case "backgroundImagePath":
                    value = key.GetValue("backgroundImagePath") as string;
                    break;
                case "TextColor":
                    value = key.GetValue("TextColor") as string;
                    break;
                case "TextArial":
                    value = key.GetValue("TextArial") as string;
                    break;
                case "SavedImage":
                    value = key.GetValue("SavedImage") as string;

                    break;
                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// Numbers are stored as strings via Convert.ToString, which uses the current culture, and
        /// GetDoubleValue parses them back the same way.
        /// </summary>
        public static double SetDoubleValue(string Setting, double value)
        {
            switch (Setting)
            {
                case "TextTop":
                    key.SetValue("TextTop", Convert.ToString(value));
                    break;
                case "TextLeft":
                    key.SetValue("TextLeft", Convert.ToString(value));
                    break;
                case "TextSize":
                    key.SetValue("TextSize", Convert.ToString(value));
                    break;

                default:
                    break;
            }
            return value;
        }
        public static double GetDoubleValue(string Setting)
        {
            double value = 0;
            switch (Setting)
            {
                case "TextTop":
                    value = Convert.ToDouble(key.GetValue("TextTop"));
                    break;
                case "TextLeft":
                    value = Convert.ToDouble(key.GetValue("TextLeft"));
                    break;
                case "TextSize":
                    value = Convert.ToDouble(key.GetValue("TextSize"));
                    break;

                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// Returns its argument, which lets ReadDataBase store and test randomText's result in one
        /// expression.
        /// </summary>
        public static int SetIntValue(string Setting, int value)
        {
            switch (Setting)
            {

                case "id":
                    key.SetValue("id", value);
                    break;

                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// The direct cast needs "id" to exist as a DWord, which CreateSettings provides; a missing
        /// value throws instead of giving 0.
        /// </summary>
        public static int GetIntValue(string Setting)
        {
            int value = 0;
            switch (Setting)
            {
                case "id":
                    value = (int)key.GetValue("id");
                    break;

                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// Fills in only missing values, so user changes survive restarts; "id" is created as a
        /// DWord for GetIntValue, and the text position and size as strings.
        /// </summary>
        public static void CreateSettings()
        {
            if (key.GetValue("Text") == null)
            {
                key.SetValue("Text", "Οι γρατζουνιές στην ψυχή δεν γίνονται με νύχια...\nΓίνονται με λόγια...");
            }
            if (key.GetValue("Date") == null)
            {
                key.SetValue("Date", "");
            }
            if (key.GetValue("id") == null)
            {
                key.SetValue("id", 0, RegistryValueKind.DWord);
            }
            if (key.GetValue("backgroundImagePath") == null)
            {
                key.SetValue("backgroundImagePath", "");
            }
            if (key.GetValue("TextColor") == null)
            {
                key.SetValue("TextColor", "#FF807272");
            }
            if (key.GetValue("TextArial") == null)
            {
                key.SetValue("TextArial", "Arial");
            }
            if (key.GetValue("TextTop") == null)
            {
                key.SetValue("TextTop", 77, RegistryValueKind.String);
            }
            if (key.GetValue("TextLeft") == null)
            {
                key.SetValue("TextLeft", 192, RegistryValueKind.String);
            }
            if (key.GetValue("TextSize") == null)
            {
                key.SetValue("TextSize", 17, RegistryValueKind.String);
            }

            if (key.GetValue("SavedImage") == null)
            {
                key.SetValue("SavedImage", "");
            }
        }
        /// <summary>
        /// Overwrites every value with the defaults; unlike CreateSettings the numbers are written
        /// as DWords, and "id" 0 brings back the welcome dialog and the Run value on the next
        /// start.
        /// </summary>
        public static void ResetSettings()
        {

            key.SetValue("Text", "Οι γρατζουνιές στην ψυχή δεν γίνονται με νύχια...\nΓίνονται με λόγια...");
            key.SetValue("Date", "");
            key.SetValue("id", 0);
            key.SetValue("backgroundImagePath", "");
            key.SetValue("TextColor", "#FF807272");
            key.SetValue("TextArial", "Arial");
            key.SetValue("TextTop", 77);
            key.SetValue("TextLeft", 192);
            key.SetValue("TextSize", 17);
            key.SetValue("SavedImage", "");


        }
        /// <summary>
        /// Updates "product_key" only when the subkey already exists; otherwise nothing happens.
        /// </summary>
        public static void ChangeRegistrykey(string keyPath, string value)
        {
            var appRegistry = Registry.CurrentUser.OpenSubKey(keyPath, true);
            if (appRegistry != null)
            {

                appRegistry.SetValue("product_key", value);
                appRegistry.Close();
            }

        }
        /// <summary>
        /// Returns the "product_key" string; a subkey without that value yields a fixed English
        /// message instead, and a missing subkey shows a message box and yields "". CheckIfIsTrial
        /// checks existence first, so it does not reach the message box.
        /// </summary>
        public static string GetRegistryKey(string keyPath)
        {
            string d = "";
            var appRegistry = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default).OpenSubKey(keyPath);
            if (appRegistry != null)
            {
                d = appRegistry.GetValue("product_key") as string;
                if (d is not null)
                {
                    return d;
                }

                else
                {
                    d = "The key exists but doesn't have a value.";
                    appRegistry.Close();
                }
            }
            else
            {
                System.Windows.MessageBox.Show("The key doesn't exist.");
            }


            return d;
        }

        /// <summary>
        /// Tests existence by opening the subkey read-only; null means absent.
        /// </summary>
        public static bool checkIfRegistryExist(string keyPath)
        {
            var appRegistry = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default).OpenSubKey(keyPath);
            if (appRegistry == null)
            {
                return false;
            }
            else { return true; }
        }
        /// <summary>
        /// CreateSubKey opens an existing subkey or creates it, so this both creates and overwrites
        /// the stored key.
        /// </summary>
        public static void CreateRegistryKey(string keypath, string productkey)
        {
            var Registrykey = Registry.CurrentUser.CreateSubKey(keypath);
            Registrykey.SetValue("product_key", productkey);
            Registrykey.Close();

        }
    }
}
