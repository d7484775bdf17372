using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace ApofthegmataGR
{
    internal class Insert_Files : Window
    {
        public Insert_Files()
        {

        }
        public void insertFilesFromOut(string OutDirectory,DragEventArgs e)
        {
            string[] files;
            try
            {
                 // File paths are read now, while the drop data is still available; the one-second
                 // timer defers the work until after the drop event returns.
                 files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop, false);
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Start();
                timer.Tick += (sender, args) =>
                {
                    timer.Stop();
                    // localAppDataPath is built from the user name under C:\Users, while the file is
                    // moved into OutDirectory.
                    string localAppDataPath = @"C:\Users\" + Environment.UserName + @"\AppData\Local\";
                    System.Windows.Forms.Application.DoEvents();
                    foreach (string file in files)
                    { 
                        // Any dropped file not named exactly data.db aborts the whole loop, so
                        // files after it are not processed.
                        if (System.IO.Path.GetFileName(file) != "data.db")
                        {
                            MessageBox.Show("Λάθος αρχείο", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        else
                        {
                            if (File.Exists(localAppDataPath + "data.db"))
                                File.Delete(localAppDataPath + "data.db");
                            // The destination keeps the dropped file's name, taken from its last
                            // backslash onwards; AllDialogs lets the shell show progress and
                            // overwrite prompts.
                            // Cancelling a shell dialog throws; the drop then ends here instead of in the tick.
                            try
                            {
                                Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(file, OutDirectory + (file.Substring(file.LastIndexOf('\\'))).Trim(), Microsoft.VisualBasic.FileIO.UIOption.AllDialogs);
                            }
                            catch (OperationCanceledException)
                            {
                                return;
                            }
                            MessageBox.Show("Η βάση δεδομένων άλλαξε με επιτυχία!", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
                             
                        }
                    }
                    files = null;
                };
            }
            catch (IOException)
            {

            }
            catch (Exception)
            {
            }
        }
    }
}
