/*
 * Switches the main window between a borderless maximized full-screen view and a normal bordered
 * window, from either the Escape key or a button. The current mode is kept in Global.IsFullScreen
 * through the fullscreen property rather than in a window field. It also opens the Help dialog
 * modally.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Xaml;
using System.Windows.Input;
namespace Versiculos
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The preview event reaches the window before its focused child, so Escape toggles full
        /// screen even while a text box has focus.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Key == Key.Escape)
            {
                fullscreen = !fullscreen;

                switch (fullscreen)
                {
                    case true:
                        // With WindowStyle None, the maximized window has no title bar or border
                        // and fills the screen.
                        this.WindowStyle = System.Windows.WindowStyle.None;
                        this.WindowState = WindowState.Maximized;

                        break;
                    case false:
                        this.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                        this.WindowState = WindowState.Normal;

                        this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        // Sizing to content shrinks the restored window back to the size its
                        // content needs.
                        this.SizeToContent = SizeToContent.WidthAndHeight;

                        break;
                }

            }
        }
        /// <summary>
        /// Each read and write goes to Global.IsFullScreen, so the value lives in Global.
        /// </summary>
        bool fullscreen
        {
            get 
            {
                return Global.IsFullScreen;
            }
            set
            {
                Global.IsFullScreen = value;
            }
        }

        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            fullscreen = !fullscreen;

            switch (fullscreen)
            {
                case true:
                    this.WindowStyle = System.Windows.WindowStyle.None;
                    this.WindowState = WindowState.Maximized;

                    break;
                case false:
                    this.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                    this.WindowState = WindowState.Normal;

                    this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    this.SizeToContent = SizeToContent.WidthAndHeight;

                    break;
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            Help h = new Help();
            h.ShowDialog();
        }
    }
}
