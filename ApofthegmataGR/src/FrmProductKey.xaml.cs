using System.Windows;

namespace ApofthegmataGR
{
    /// <summary>
    /// Stores the entered key where CheckIfIsTrial reads it, then runs that check.
    /// </summary>
    public partial class FrmProductKey : Window
    {
        public FrmProductKey()
        {
            InitializeComponent();
        }

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            const string keyPath = @"SOFTWARE\Apofthegmata\karaml\amf\2023";
            string productKey = txtProductKey.Text.Trim();
            if (RegistrySettings.checkIfRegistryExist(keyPath))
            {
                RegistrySettings.ChangeRegistrykey(keyPath, productKey);
            }
            else
            {
                RegistrySettings.CreateRegistryKey(keyPath, productKey);
            }

            // The check itself adds or removes the tray item and sets IsPaid.
            ((MainWindow)Application.Current.MainWindow).CheckIfIsTrial();
            if (MainWindow.IsPaid)
            {
                MessageBox.Show("Το κλειδί προϊόντος καταχωρήθηκε με επιτυχία!", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
            else
            {
                MessageBox.Show("Το κλειδί προϊόντος δεν είναι έγκυρο.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
