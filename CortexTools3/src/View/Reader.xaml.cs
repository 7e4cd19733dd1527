/*
 * Code-behind that turns a Border into a file drop target and loops a MediaElement clip while
 * visible. Dragging files over the Border tints it and allows a copy, and dropping passes the
 * first path to the DownloadViewModel in DataContext. The clip plays when shown and stops when
 * hidden.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Aspen.Mvvm.ViewModel;
using Border = System.Windows.Controls.Border;
using ToolTip = System.Windows.Controls.ToolTip;
using UserControl = System.Windows.Controls.UserControl;



namespace CortexTools3.View
{
    public partial class Reader : UserControl
    {
        public Reader()
        {
            InitializeComponent();
        }

        private void GridDrag_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Only the first dropped path is kept, and DataContext must be a DownloadViewModel
                // for the cast to succeed.
                string[] file = (string[])e.Data.GetData(DataFormats.FileDrop);
                ((DownloadViewModel) DataContext).FD_DownloadFileNameText = file[0];
                // Restores the resting background that Border_DragOver replaced with the highlight
                // brush.
                UpdateBG(sender, (Brush) FindResource("ControlBackground"));
            }
        }

        private void Border_DragOver(object sender, DragEventArgs e)
        {

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Copy accepts the file drag, and the highlight signals the drop target; other
                // data gets None and no tint.
                e.Effects = DragDropEffects.Copy;
                UpdateBG(sender, (Brush) FindResource("ControlBorderGreyLight"));

            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }
        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            UpdateBG(sender, (Brush)FindResource("ControlBackground"));
        }
        /// <summary>
        /// Expects sender to be a Border, since the as-cast yields null for anything else.
        /// </summary>
        private void UpdateBG(object sender, Brush brush)
        {
            (sender as Border).Background = brush;
        }
        private void MediaElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var isVisible = (bool) e.NewValue;
            // Play and Stop are skipped while the element has no DataContext.
            if (((System.Windows.Controls.MediaElement) sender).DataContext != null)
            {
                if (isVisible)
                {
                    ((System.Windows.Controls.MediaElement) sender).Play();
                }
                else
                    ((System.Windows.Controls.MediaElement) sender).Stop();
            }
        }

        /// <summary>
        /// While visible the clip is never stopped; Position goes back to 1 ms instead, so the
        /// animation loops. Once hidden it is stopped.
        /// </summary>
        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.MediaElement) sender).Visibility == Visibility.Visible)
                ((System.Windows.Controls.MediaElement) sender).Position = TimeSpan.FromMilliseconds(1);
            else
                ((System.Windows.Controls.MediaElement) sender).Stop();
        }
    }
}
