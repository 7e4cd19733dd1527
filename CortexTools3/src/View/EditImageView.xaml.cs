using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Aspen.Mvvm.ViewModel;
using System.Windows.Forms;
using Microsoft.Win32;
using DragEventArgs = System.Windows.DragEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for EditImageView.xaml
    /// </summary>
    public partial class EditImageView : System.Windows.Controls.UserControl
    {

        public EditImageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles drops on both bordered areas. Only the first dropped path is used, and the
        /// viewer is started with it before the view models receive it.
        /// </summary>
        private void GridDrag_Drop(object sender, DragEventArgs e)
        {            
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop)) // Check if the Data format that is being dragged is in the proper format for us to process it
            {
                string[] data = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop); // Extract the data into a string array.

                if (data.Length == 0)
                {
                    return; // Ignore drag&drop if there was no file name
                }

                ((ImageViewModel)DataContext).UploadedTemporalImageFileNameText = data[0];
                // there is where I get the path of the file dragged to open
                string fileDraggedAndDropped = data[0];

                // Clears the grey highlight that was set while dragging over.
                UpdateBG(sender, ((System.Windows.Media.Brush)FindResource("ControlBackground")));
                
                OpenInFileViewer(fileDraggedAndDropped);
                // The handler runs on the UI thread and waits half a second after starting the
                // viewer before it hands the path on.
                System.Threading.Thread.Sleep(500);

                OpenImageDraggedDropped(sender, data[0]);

                // Ends on white, not on ControlBackground as a drag leave does.
                UpdateBG(sender, new SolidColorBrush(Color.FromRgb(255, 255, 255)));
            }
        }

        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Only a null command is skipped; a DataContext that is not an ImageViewModel throws
            // here.
            var ic = (DataContext as ImageViewModel).OpenFileBrowserCommand;
            ic?.Execute(this);            
        }
        
        private void OpenInFileViewer(String fileToOpen)
        {
            // A missing file starts no viewer and raises nothing. The viewer is found by file name
            // alone, and the quotes keep a path with spaces as one argument.
            if (System.IO.File.Exists(fileToOpen))
            {
                // Open the document in a VIEWER process.  Usage:  the path of the file to open is the argument passed to the program.
                Uri uri = new Uri("File://" + fileToOpen);
                ProcessStartInfo cmdsi = new ProcessStartInfo("CodeImageViewer.Exe")
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    Arguments = " \"" + fileToOpen + "\""
                };

                Process cmd = Process.Start(cmdsi);
            }
        }


        private void Border_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                e.Effects = System.Windows.DragDropEffects.Copy;
                UpdateBG(sender, ((System.Windows.Media.Brush)FindResource("ControlBorderGreyLight")));
            }
            else
                e.Effects = System.Windows.DragDropEffects.None;
        }

        private void OpenImageDraggedDropped(object sender, String fileDraggedToOpen)
        {
            ImageUploadingViewModel.OpenFileNameString = fileDraggedToOpen;
        }

        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            UpdateBG(sender, ((System.Windows.Media.Brush)FindResource("ControlBackground")));
        }

        /// <summary>
        /// Sender must be a Border; both drop targets in the XAML are.
        /// </summary>
        private void UpdateBG(object sender, Brush brush)
        {
            (sender as Border).Background = brush;
        }
    }
}
