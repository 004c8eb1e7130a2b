/*
 * Builds a window from its XAML layout. Its surrender, check-quote, letter-key, next and help
 * handlers contain no statements, so using those controls changes no state here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Versiculos
{
    /// <summary>
    /// Interaction logic for VideoBeamAdmin.xaml
    /// </summary>
    public partial class VideoBeamAdmin : Window
    {
        public VideoBeamAdmin()
        {
            // InitializeComponent creates the controls and wires the handlers named in the XAML,
            // so it must run before any control field is used.
            InitializeComponent();
        }

        private void btnRendirse_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnValCita_Click(object sender, RoutedEventArgs e)
        {
        }

        private void txtLetra_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void btnSiguiente_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnAyuda_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
