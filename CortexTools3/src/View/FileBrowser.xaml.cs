namespace CortexTools3.View
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Aspen.Mvvm.Domain;
    using Aspen.Mvvm.ViewModel;
    using ResourceLibrary.LocalResources;

    /// <summary>
    /// Browser for local files that can be uploaded to the reader.
    /// </summary>
    public partial class FileBrowser : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileBrowser"/> class.
        /// </summary>
        public FileBrowser()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Selection changed event for listview.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void UploadFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replaces the view model's list with a fresh snapshot on every change. An empty
            // selection gives an empty list, not null. Cast throws InvalidCastException if an item
            // is not an UploadFileListItem.
            if (this.DataContext is FileBrowserTabViewModel)
                (this.DataContext as FileBrowserTabViewModel).ListOfSelectedItems = 
                    UploadFileList.SelectedItems.Cast<UploadFileListItem>().ToList();
        }
    }
}
