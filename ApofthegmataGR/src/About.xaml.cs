using System;
using System.Windows;

namespace ApofthegmataGR
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void MainAbout_Drop(object sender, DragEventArgs e)
        {
            // A dropped data.db replaces the one beside the program, which ReadDataBase reads.
            new Insert_Files().insertFilesFromOut(AppDomain.CurrentDomain.BaseDirectory, e);
        }
    }
}
