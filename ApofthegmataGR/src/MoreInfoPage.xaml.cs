/*
 * Window showing a short note about the free product key, with a button that copies the shown
 * email address to the clipboard.
 */
using System.Windows;

namespace ApofthegmataGR;

/// <summary>
/// Interaction logic for MoreInfoPage.xaml
/// </summary>
public partial class MoreInfoPage : Window
{
    public MoreInfoPage()
    {
        InitializeComponent();
    }

    private void frmMoreInfo_Loaded(object sender, RoutedEventArgs e)
    {
        txtInfo.Text = "Δίνω το κλειδί δωρεάν.\nΑν θέλεις όμως μπορείς να κάνεις δωρεά.";
    }

    /// <summary>
    /// Copies whatever txtEmail holds at that moment, then confirms.
    /// </summary>
    private void btnCopyEmaill_Click(object sender, RoutedEventArgs e)
    {
        Clipboard.SetText(txtEmail.Text);
        MessageBox.Show("Αντιγράφηκε στο πρόχειρο", "Email", MessageBoxButton.OK, MessageBoxImage.Information);
    }
}
