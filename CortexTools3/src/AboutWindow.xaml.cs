using ResourceLibrary.Brand;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Reflection;

namespace CortexTools3
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
         public AboutWindow()
        {
            string cultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // Rebuilding the cultures from the current culture's name makes the UI culture, which
            // selects localized resource strings, match the formatting culture. Setting the
            // defaults makes threads started later use the same culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureName);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(cultureName);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(cultureName);

            InitializeComponent();

            Title = ResourceLibrary.Brand.Properties.Resources.AboutWindowTitle;

            ProductName.Text = Assembly.GetExecutingAssembly().GetName().Name + "™";
            ProductVersion.Text = ResourceLibrary.Brand.Properties.Resources.Version + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            DriverVersion.Text = ResourceLibrary.LocalResources.AboutWindowRes.CodeUtil2Driver + ":";
            DriverVersion2.Text = Aspen.Mvvm.Domain.CodeDevice.GetDriverVersion();
            // Get the copyright text from the assembly metadata
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), true);
            // If there aren't any Copyright attributes, use an empty string
            Copyright.Text = attributes.Length == 0 ? "" : ((AssemblyCopyrightAttribute)attributes[0]).Copyright + ".";
            // Swaps the English word in the attribute text for its localized form. With no
            // attribute the text is empty and stays empty.
            Copyright.Text = Copyright.Text.Replace("Copyright", ResourceLibrary.LocalResources.AboutWindowRes.Copyright);
            ThirdPartyLicenseL1.Text = ResourceLibrary.Brand.Properties.Resources.IncludeDataMatrixEncoderLicense;
            ThirdPartyLicenseL2.Text = ResourceLibrary.Brand.Properties.Resources.SeeLicenseText;

            // Hidden still reserves the description's layout space, unlike Collapsed.
            ProductDescription.Visibility = Visibility.Hidden;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
