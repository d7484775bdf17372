/*
 * Builds a full-screen picture from stored settings and makes it the desktop wallpaper. The
 * constructor loads the background image and the text's position, size, font, colour and content
 * from RegistrySettings into the window's controls. After the window has loaded, main_Loaded
 * renders the whole window into a bitmap the size of the primary screen. It writes that bitmap as
 * background.png in the local resources folder, hands the file to Wallpaper.Set and closes the
 * window. An exception in either step is shown in a message box and closes the window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ApofthegmataGR
{
    /// <summary>
    /// Interaction logic for SetBackground.xaml
    /// </summary>
    public partial class SetBackground : Window
    {
        string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        string ResourcesPath = "";
        string ImagePath = "";
        /// <summary>
        /// Screen size is cast to whole numbers; with the 96 DPI render target below, one unit maps
        /// to one pixel, so a screen 1920 units wide gives a PNG 1920 pixels wide.
        /// </summary>
        int width = (int)SystemParameters.PrimaryScreenWidth;
        int height = (int)SystemParameters.PrimaryScreenHeight;

        public SetBackground()
        {
            InitializeComponent();
            InitializeBackgroud();
            // Rendering waits for Loaded so that the window's layout, including the text placed by
            // InitializeBackgroud, exists before it is captured.
            main.Loaded+= main_Loaded;
        }

        private void InitializeBackgroud()
        {
            try
            {
                ResourcesPath = localAppDataPath + "\\Lornevel\\Eco\\Resources";

                ImagePath = ResourcesPath + "\\background.png";

                BitmapImage myBitmapImage = new BitmapImage();

                myBitmapImage.BeginInit();

                // OnLoad reads the whole image when EndInit runs, so the file is not held open
                // afterwards.
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                // An empty stored path selects the default picture in the resources folder; any
                // other stored path is used as it is.
                if (RegistrySettings.GetStringValue("backgroundImagePath") == "")
                {
                    myBitmapImage.UriSource = new Uri(ResourcesPath + "\\Apofthegmata.jpg");
                }
                else
                {
                    myBitmapImage.UriSource = new Uri(RegistrySettings.GetStringValue("backgroundImagePath"));
                }

                myBitmapImage.EndInit();

                MyImage.ImageSource = myBitmapImage;

                Canvas.SetTop(txtInfo, RegistrySettings.GetDoubleValue("TextTop"));

                Canvas.SetLeft(txtInfo, RegistrySettings.GetDoubleValue("TextLeft"));

                txtInfo.FontSize = RegistrySettings.GetDoubleValue("TextSize");

                txtInfo.FontFamily = new FontFamily(RegistrySettings.GetStringValue("TextArial"));

                Color textColor = (Color)ColorConverter.ConvertFromString(RegistrySettings.GetStringValue("TextColor"));

                txtInfo.Foreground = new SolidColorBrush(textColor);

                // Stored text keeps line breaks as the two characters backslash and n; for
                // example, a stored A\nB is shown as A and B on two lines.
                txtInfo.Text = RegistrySettings.GetStringValue("Text").Replace("\\n", "\n");
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                main.Close();
            }
        }

        private void main_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Create a render target bitmap with the desired dimensions and pixel format
                var renderTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

                // Render the visual into the bitmap
                renderTarget.Render(main);

                // Create an encoder to save the rendered bitmap
                var encoder = new PngBitmapEncoder();

                encoder.Frames.Add(BitmapFrame.Create(renderTarget));

                // Save the rendered bitmap to a file
                using (var fileStream = File.Create(ImagePath))
                {
                    encoder.Save(fileStream);
                }

                // This runs after the using block has closed the stream, so the PNG is fully
                // written before it becomes the wallpaper.
                Wallpaper.Set(ImagePath, Wallpaper.Style.Stretched);

                main.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                main.Close();
            }

        }
    }
}
