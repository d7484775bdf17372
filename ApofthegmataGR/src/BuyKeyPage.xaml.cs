using System.Windows;

namespace ApofthegmataGR
{
    /// <summary>
    /// Tells the user that a product key is needed and leads to entering one or to more information.
    /// </summary>
    public partial class BuyKeyPage : Window
    {
        public BuyKeyPage(string title, string message, string details, string name)
        {
            InitializeComponent();
            Title = title;
            Name = name;
            txtMessage.Text = message;
            txtDetails.Text = details;
            txtDetails.Visibility = details == "" ? Visibility.Collapsed : Visibility.Visible;
        }

        private void btnProductKey_Click(object sender, RoutedEventArgs e)
        {
            new FrmProductKey().Show();
        }

        private void btnMoreInfo_Click(object sender, RoutedEventArgs e)
        {
            new MoreInfoPage().Show();
        }
    }
}
