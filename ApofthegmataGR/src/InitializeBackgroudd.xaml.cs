/*
 * Lets the user preview and change the background picture and the look and position of a text
 * block, then save those choices through RegistrySettings. The constructor loads the saved values
 * into the controls. The colour, font and size controls restyle txtInfo at once, but a new colour
 * or font is only stored in the temp fields until setValues writes everything out on the Set
 * Changes click. Dragging txtInfo moves a SimpleCircleAdorner overlay while the mouse is captured.
 * On release the overlay's offsets are added to the text's Canvas position, and pressing Escape
 * during a drag cancels the move.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;
namespace ApofthegmataGR
{
    /// <summary>
    /// Interaction logic for InitializeBackgroudd.xaml
    /// </summary>
    public partial class InitializeBackgroudd : Window
    {
        /// <summary>
        /// Press point in grdMain coordinates; every drag offset is measured from it.
        /// </summary>
        Point _startPoint;
        /// <summary>
        /// Canvas position of the dragged element at drag start; the final position is this value
        /// plus the overlay offset.
        /// </summary>
        double _originalLeft;
        double _originalTop;
        /// <summary>
        /// True from a press on txtInfo until release, while _isDragging only turns true once the
        /// pointer passes the system drag threshold.
        /// </summary>
        bool _isDown;
        bool _isDragging;
        UIElement _originalElement;
        SimpleCircleAdorner _overlayElement;
        private readonly string localAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        private string ResourcesPath = "";
        private string previousImagePath = "";
        private string NewImagePath = "";
        private string destinationPath = "";
        /// <summary>
        /// Colour text and font name picked in this session; empty means unchanged, and setValues
        /// then keeps the stored value.
        /// </summary>
        private string tempcolor = "";
        private string tempArial = "";
        public InitializeBackgroudd()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because getValues writes straight into the named
            // controls.
            getValues();
        }
            
        private void main_Loaded(object sender, RoutedEventArgs e)
        {
            PreviewKeyDown += new System.Windows.Input.KeyEventHandler(main_PreviewKeyDown);
        }

        private void main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        void main_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape only acts once a drag has begun; a press still under the threshold is
                // left to the button-up handler.
                if (_isDragging)
                {
                    DragFinished(true);
                }

            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnBrowseImage_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "JPG Files (*.jpg)|*.jpg|" +
                                        "JPEG Files (*.jpeg)|*.jpeg|" +
                                        "PNG Files (*.png)|*.png";
            // ShowDialog returns a nullable bool, and only a false result from a cancelled dialog
            // stops here.
            if (openFileDialog.ShowDialog() == false) return;

            BitmapImage myImage = new BitmapImage(new Uri(openFileDialog.FileName, UriKind.RelativeOrAbsolute));
            MyImage.ImageSource = myImage;
            // The picked path is only remembered; nothing is copied or saved until setValues runs.
            NewImagePath = openFileDialog.FileName;
            previousImagePath = RegistrySettings.GetStringValue("backgroundImagePath");
       }
        private void getValues()
        {
            try
            {
                ResourcesPath = localAppDataPath + "\\Lornevel\\Eco\\Resources";
                // An empty saved path falls back to Apofthegmata.jpg in the resources folder.
                if (RegistrySettings.GetStringValue("backgroundImagePath") == "")
                {
                    BitmapImage myImage = new BitmapImage(new Uri($@"{ResourcesPath}\Apofthegmata.jpg", UriKind.RelativeOrAbsolute));
                    MyImage.ImageSource = myImage;
                }
                else
                {
                    BitmapImage myImage = new BitmapImage(new Uri(RegistrySettings.GetStringValue("backgroundImagePath"), UriKind.RelativeOrAbsolute));
                    MyImage.ImageSource = myImage;
                }
                Canvas.SetTop(txtInfo, RegistrySettings.GetDoubleValue("TextTop"));
                Canvas.SetLeft(txtInfo, RegistrySettings.GetDoubleValue("TextLeft"));
                txtInfo.FontFamily = new FontFamily(RegistrySettings.GetStringValue("TextArial")); 
                // ConvertFromString throws on an empty or unparsable colour string; the catch then
                // skips every later step, leaving the size, colour picker and font box unset.
                Color TextColor = (Color)ColorConverter.ConvertFromString(RegistrySettings.GetStringValue("TextColor"));
                txtInfo.Foreground = new System.Windows.Media.SolidColorBrush(TextColor);
                // The stored text keeps line breaks as a literal backslash followed by n, and this
                // turns each one into a real newline.
                txtInfo.Text = RegistrySettings.GetStringValue("Text").Replace("\\n","\n");
                sliderFontSize.Value = RegistrySettings.GetDoubleValue("TextSize");
                txtInfo.FontSize = RegistrySettings.GetDoubleValue("TextSize");

                ClrPcker_Background.SelectedColor = TextColor;
                cmbArial.SelectedItem = RegistrySettings.GetStringValue("TextArial");
                cmbArial.Text = RegistrySettings.GetStringValue("TextArial");
            }
            catch (Exception )
            {

            }
         
        }
        private void setValues()
        {
            try
            {
                // The picture is copied only when one was browsed in this session, so a restyle
                // without a new image leaves the saved picture alone.
                if (NewImagePath != "")
                {
                    RegistrySettings.SetStringValue("backgroundImagePath", NewImagePath);
                    string fileName = System.IO.Path.GetFileName(NewImagePath);
                    string OldPicture = RegistrySettings.GetStringValue("SavedImage");
                    // Only the file name is kept, so for example C:\Pics\sea.jpg becomes
                    // ResourcesPath\sea.jpg.
                    destinationPath = $@"{ResourcesPath}\{fileName}";
                    // A file of that name already in the resources folder is overwritten; a failed
                    // copy still lands in the catch, which skips every later save.
                    System.IO.File.Copy(NewImagePath, destinationPath, true);
                    RegistrySettings.SetStringValue("SavedImage", destinationPath);
                    // The previous copy is deleted only after the new one is copied and recorded,
                    // so a failed copy never loses the old picture, and never when it is the new one.
                    if(OldPicture != destinationPath && System.IO.File.Exists(OldPicture))
                    System.IO.File.Delete(OldPicture);
                }
                ResourcesPath = localAppDataPath + "\\Lornevel\\Eco\\Resources";
          
                if (tempcolor != "")
                {
                    RegistrySettings.SetStringValue("TextColor",tempcolor);
                }
                if (tempArial != "")
                {
                    RegistrySettings.SetStringValue("TextArial", tempArial);
                }

                // Size and position are written on every save, whether or not they changed.
                RegistrySettings.SetDoubleValue("TextSize",sliderFontSize.Value);
                RegistrySettings.SetDoubleValue("TextLeft", Canvas.GetLeft(txtInfo));
                RegistrySettings.SetDoubleValue("TextTop", Canvas.GetTop(txtInfo));
            }
            catch (Exception )
            {

            }
        
        }
        private void btnSetChanges_Click(object sender, RoutedEventArgs e)
        {
            setValues();
            SetBackground setBackground = new SetBackground();
            setBackground.Show();
            using RegistryKey runKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            // A missing Apofthegmata value under the current user's Run key makes the success
            // message add a note that the daily refresh of the quotes is turned off.
            if (runKey.GetValue("Apofthegmata") == null){
                          MessageBox.Show("Το φόντο άλλαξε με επιτυχία!\nΣημείωση:\nΗ Καθημερινή ανανέωση των αποφθεγμάτων είναι απενεργοποιημένη.", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            else
                     MessageBox.Show("Το φόντο άλλαξε με επιτυχία!", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        private void grdMain_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a press whose source is the text block can start a drag; presses elsewhere pass
            // through untouched.
            if(e.Source == txtInfo)
            {
                _isDown = true;
                _startPoint = e.GetPosition(grdMain);
                _originalElement = e.Source as UIElement;
                // Capturing on grdMain keeps move and release events coming even when the pointer
                // leaves the text or the grid.
                grdMain.CaptureMouse();
                // Marking the press handled stops it from reaching txtInfo itself.
                e.Handled = true;

            }
        }
        

        void grdMain_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_isDown)
            {
                // The drag starts only once either axis passes its own threshold; with a threshold
                // of 4, a move of 5 pixels starts it and a move of 3 does not.
                if ((_isDragging == false) &&
                    ((Math.Abs(e.GetPosition(grdMain).X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                     (Math.Abs(e.GetPosition(grdMain).Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)))
                    DragStarted();
                if (_isDragging == true)
                    DragMoved();
            }
        }
        void grdMain_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDown)
            {
                DragFinished(false);
                e.Handled = true;
            }
        }

        void DragStarted()
        {
            _isDragging = true;
            
            _originalLeft = Canvas.GetLeft(_originalElement);
            _originalTop = Canvas.GetTop(_originalElement);
            // The element itself stays in place during the drag, and only the adorner overlay
            // follows the pointer.
            _overlayElement = new SimpleCircleAdorner(_originalElement);
            AdornerLayer.GetAdornerLayer(_originalElement).Add(_overlayElement);
        }

        void DragMoved()
        {
            Point currentPosition = System.Windows.Input.Mouse.GetPosition(grdMain);
            // With a start at (100,50) and the pointer now at (130,40), the offsets are +30 left
            // and -10 top.
            _overlayElement.LeftOffset = currentPosition.X - _startPoint.X;
            _overlayElement.TopOffset = currentPosition.Y - _startPoint.Y;
        }

        void DragFinished(bool cancelled)
        {
            // Capture is released on both the drop and cancel paths, even when no drag began.
            System.Windows.Input.Mouse.Capture(null);
            if (_isDragging)
            {
                AdornerLayer.GetAdornerLayer(_overlayElement.AdornedElement).Remove(_overlayElement);
                // On a cancel the element keeps its old position; otherwise, for example, an
                // original Left of 192 plus an offset of 30 gives 222.
                if (cancelled == false)
                {
                    Canvas.SetTop(_originalElement, _originalTop + _overlayElement.TopOffset);
                    Canvas.SetLeft(_originalElement, _originalLeft + _overlayElement.LeftOffset);
                }
                _overlayElement = null;
            }
            // Both flags are cleared so that the next press starts a fresh drag.
            _isDragging = false;
            _isDown = false;
        }
    
        private void ClrPcker_Background_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // The picker's text form of the colour is kept for saving and parsed back into a Color
            // for the preview brush.
            tempcolor = ClrPcker_Background.SelectedColorText;
            Color TextColor = (Color)ColorConverter.ConvertFromString(tempcolor);
            txtInfo.Foreground = new System.Windows.Media.SolidColorBrush(TextColor);

        }
        private void sliderFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            txtInfo.FontSize = sliderFontSize.Value;

        }
        private void cmbArial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 means nothing is selected, so there is no item to read.
            if (cmbArial.SelectedIndex == -1) return;
            tempArial = cmbArial.SelectedItem.ToString();
            txtInfo.FontFamily = new FontFamily(tempArial);
        }
        private void Reset()
        {
            // The defaults are written straight to storage, and getValues then reloads them into
            // the controls; the picture and the text are not reset.
            RegistrySettings.SetStringValue("TextColor", "#FF807272");
            RegistrySettings.SetStringValue("TextArial","Arial");
            RegistrySettings.SetDoubleValue("TextTop", 77);
            RegistrySettings.SetDoubleValue("TextLeft", 192);
            RegistrySettings.SetDoubleValue("TextSize", 23);
            getValues();
            SetBackground setBackground = new SetBackground();
            setBackground.Show();
            MessageBox.Show("Η επαναφορά των αρχικών ρυθμίσεων έγινε με επιτυχία!", "Αποφθέγματα", MessageBoxButton.OK, MessageBoxImage.Information);

        }
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }
    }
}
