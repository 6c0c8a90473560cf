/*
 * Shows the CAN settings window bound to one SettingsData instance, which reads the registry as
 * soon as the window is created. OK writes the values back and asks for a restart only when
 * something changed; Cancel just closes and drops any edits.
 */
using VALVINOR.CanSettings.Properties;
using System.Windows;
using System.Windows.Controls;

namespace VALVINOR.CanSettings
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly SettingsData settings = new SettingsData();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = settings;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Changed is also true when a registry value was missing at load, so OK then writes
            // every entry even if the user edited nothing.
            if (settings.Changed)
            {
                settings.WriteValuesToRegistry();

                MessageBox.Show(VALVINOR.CanSettings.Properties.Resources.RestartSystem, VALVINOR.CanSettings.Properties.Resources.Title,
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            Close();
        }
    }
}
