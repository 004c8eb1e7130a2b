/*
 * A modal window that copies Global.AboutText and Global.HelpText into its two text blocks when it
 * loads. The accept button closes it with a true DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace Versiculos
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : Window
    {
        public Help()
        {
            InitializeComponent();
        }

        private void BtnAceptar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblAbout.Text = Global.AboutText;
            lblInstructions.Text = Global.HelpText;
        }
    }
}
