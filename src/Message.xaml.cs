/*
 * Shows a text and title in a dialog window. ShowMessageDialog only sets both and does not open
 * the window. The accept button closes it by setting DialogResult.
 */
using System.Windows;

namespace Versiculos
{
    /// <summary>
    /// Interaction logic for Message.xaml
    /// </summary>
    public partial class Message : Window
    {
        public Message()
        {
            InitializeComponent();
        }

        public void ShowMessageDialog(string text, string title)
        {
            Title = title;
            lblMessage.Text = text;
        }

        private void BtnAceptar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
