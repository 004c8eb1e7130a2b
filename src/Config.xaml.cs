/*
 * Shows the game settings dialog: on load it reads opciones.txt into Global and the form, and on
 * start it checks and parses the form into Global, saves the file again and closes with a true
 * DialogResult. The file holds nine values, one per line, and saveSettings writes them in the same
 * order loadSettings reads them. Pressing Enter in the font size box raises TamañoLetraCambiado,
 * so subscribers can preview a new size before the game starts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

namespace Versiculos
{
    /// <summary>
    /// Interaction logic for Config.xaml
    /// </summary>
    public partial class Config : Window
    {
        public Config()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only non-empty fields reach the parsing block. Any int.Parse failure, such as "abc" or a
        /// number too large for int, jumps to the catch and shows the invalid-number message.
        /// Global is updated field by field before the range check, so values that were already
        /// parsed stay in Global while the window remains open.
        /// </summary>
        private void btnComenzar_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtTamanoLetra.Text) || string.IsNullOrEmpty(txtNumberPlayers.Text)
                || string.IsNullOrEmpty(txtanswerTimeOut.Text) || string.IsNullOrEmpty(txtCorrectAnswerPoints.Text) ||
                string.IsNullOrEmpty(txtCorrectLetterPoints.Text) || string.IsNullOrEmpty(txtNumberPlayers.Text))
            {
                MessageBox.Show("Debe diligenciar todos los parámetros para iniciar el juego.");
            }
            else
            {
                try
                {
                    Global.FontSize = int.Parse(txtTamanoLetra.Text);
                    // Raised right after FontSize is set, so handlers see the new size when they
                    // read Global.FontSize.
                    OnTamañoLetraCambiado();
                    Global.Numberplayers = int.Parse(txtNumberPlayers.Text);
                    Global.Penalize = chbPenalizar.IsChecked.Value;

                    // These defaults are overwritten by the parses below. If, for example, the
                    // answer timeout box holds "abc", AnswerTimeout stays 30 when the catch runs.
                    Global.AnswerTimeout = 30;
                    Global.CorrectAnswerPoints = 100;
                    Global.CorrectLetterPoint = 1;

                    Global.SendDebugData = chbSendGameData.IsChecked.Value;
                    Global.AnswerTimeout = int.Parse(txtanswerTimeOut.Text);
                    Global.CorrectAnswerPoints = int.Parse(txtCorrectAnswerPoints.Text);
                    Global.CorrectLetterPoint = int.Parse(txtCorrectLetterPoints.Text);
                    // Selecting the classic radio button stores true; loadSettings turns that
                    // value back into the rdbClasic and rdbHard states.
                    Global.LeftTimeToAnswer = rdbClasic.IsChecked.Value;

                    Global.VideoBeamVersion = chbVideoBeamVersion.IsChecked.Value;

                    // Accepts fewer than 8 players and a font size from 11 to 72. For example, 72
                    // passes and 73 shows the message.
                    if (Global.Numberplayers < 8 && Global.FontSize > 10 && Global.FontSize < 73)
                    {
                        saveSettings();
                        // Setting DialogResult closes the modal window and makes ShowDialog return
                        // true.
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show("Debe ingresar un números de jugadores  y el tamaño de la letra válido.");
                    }
                }
                catch
                {
                    MessageBox.Show("Debe ingresar números válidos.");
                }
            }
        }

        /// <summary>
        /// Overwrites opciones.txt in UTF-8. Booleans are written as "True" or "False", which
        /// bool.Parse reads back in loadSettings. Moving a WriteLine here without moving the
        /// matching index there would load values into the wrong settings.
        /// </summary>
        private void saveSettings()
        {
            try
            {
                StreamWriter sw = null;
                try
                {
                    sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\opciones.txt", false, Encoding.UTF8);
                    sw.WriteLine(Global.AnswerTimeout.ToString());
                    sw.WriteLine(Global.CorrectAnswerPoints.ToString());
                    sw.WriteLine(Global.CorrectLetterPoint.ToString());
                    sw.WriteLine(Global.FontSize.ToString());
                    sw.WriteLine(Global.LeftTimeToAnswer.ToString());
                    sw.WriteLine(Global.Numberplayers.ToString());
                    sw.WriteLine(Global.Penalize.ToString());
                    sw.WriteLine(Global.SendDebugData.ToString());
                    sw.WriteLine(Global.VideoBeamVersion.ToString());
                    sw.Flush();
                }
                catch
                {

                }
                finally
                {
                    // The outer catch logs anything thrown while disposing, so no exception from
                    // this method reaches btnComenzar_Click.
                    sw.Dispose();
                }
            }
            catch (Exception ex) { Global.Log(ex.ToString()); }
        }

        /// <summary>
        /// Parses fixed line indexes 0 to 8. A missing file, too few lines or an unparsable value
        /// is logged and returns false. The controls are filled only after all nine values have
        /// parsed, so on failure the form keeps its XAML defaults.
        /// </summary>
        private bool loadSettings()
        {
            try
            {
                string[] lines = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\opciones.txt", Encoding.Default);

                Global.AnswerTimeout = int.Parse(lines[0]);
                Global.CorrectAnswerPoints = int.Parse(lines[1]);
                Global.CorrectLetterPoint = int.Parse(lines[2]);
                Global.FontSize = int.Parse(lines[3]);
                Global.LeftTimeToAnswer = bool.Parse(lines[4]);

                Global.Numberplayers = int.Parse(lines[5]);
                Global.Penalize = bool.Parse(lines[6]);
                Global.SendDebugData = bool.Parse(lines[7]);
                Global.VideoBeamVersion = bool.Parse(lines[8]);

                // The player count is loaded into Global but is not copied back into
                // txtNumberPlayers.
                txtanswerTimeOut.Text = Global.AnswerTimeout.ToString();
                txtCorrectAnswerPoints.Text = Global.CorrectAnswerPoints.ToString();
                txtCorrectLetterPoints.Text = Global.CorrectLetterPoint.ToString();
                txtTamanoLetra.Text = Global.FontSize.ToString();

                // Both radio buttons are set, so the pair always matches the loaded boolean.
                rdbClasic.IsChecked = Global.LeftTimeToAnswer;
                rdbHard.IsChecked = !Global.LeftTimeToAnswer;

                chbPenalizar.IsChecked = Global.Penalize;
                chbSendGameData.IsChecked = Global.SendDebugData;
                chbVideoBeamVersion.IsChecked = Global.VideoBeamVersion;

                return true;
            }
            catch(Exception ex)
            {
                Global.Log(ex.ToString());
                return false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The true or false result is ignored; when loading fails, the form simply shows its
            // defaults.
            loadSettings();
        }

        /// <summary>
        /// Enter applies a font size from 11 to 75 at once through the event. Parse errors and
        /// out-of-range values show the same message.
        /// </summary>
        private void txtTamanoLetra_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    int tam = int.Parse(txtTamanoLetra.Text);

                    if (tam > 10 && tam < 76)
                        CambiarTamañoLetrasUI(tam);
                    else
                        MessageBox.Show("El tamaño es inválido");
                }
                catch
                {
                    MessageBox.Show("El tamaño es inválido");
                }
            }
        }

        private event EventHandler _TamañoLetraCambiado;
        /// <summary>
        /// Explicit accessors combine and remove handlers under a lock on the window instance.
        /// Delegate.Combine with a null field returns the new handler alone.
        /// </summary>
        public event EventHandler TamañoLetraCambiado
        {
            add { lock (this) { _TamañoLetraCambiado = (EventHandler)Delegate.Combine(_TamañoLetraCambiado, value); } }
            remove { lock (this) { _TamañoLetraCambiado = (EventHandler)Delegate.Remove(_TamañoLetraCambiado, value); } }
        }

        /// <summary>
        /// Copying the delegate to a local means a handler removed between the null check and the
        /// call cannot cause a null invoke. Sender and arguments are null, so handlers must read
        /// Global.FontSize themselves.
        /// </summary>
        void OnTamañoLetraCambiado()
        {
            EventHandler d = _TamañoLetraCambiado;

            if (d != null)
                d(null, null);
        }

        private void CambiarTamañoLetrasUI(int t)
        {
            Global.FontSize = t;
            OnTamañoLetraCambiado();
        }

        /// <summary>
        /// Opens the verse editor modally; this window waits until the editor is closed.
        /// </summary>
        private void BtnAdminVersicles_Click(object sender, RoutedEventArgs e)
        {
            VersiclesAdmin v = new VersiclesAdmin();
            v.ShowDialog();
        }
    }
}
