/*
 * Runs a verse-guessing game in a WPF window. Verses read from versiculos.txt are masked with
 * dashes, and teams take timed turns asking for letters or naming the citation. Each wrong answer
 * slides a figure across the drawing area until it would pass a limit, and then the round is lost.
 * Window_Loaded shows the configuration dialog and builds the teams, the timers and the first
 * verse; siguienteTexto picks each later verse and restarts the turn order. A one-second
 * AnswerTimout drives the countdown and calls turnoSiguiente, which moves the shared currentP
 * cursor. In video-beam mode a separate VideoBeamAdmin window holds the letter box and the control
 * buttons, reached through the Wrp properties.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace Versiculos
{
    public partial class MainWindow : Window
    {

        #region Fields

        /// <summary>
        /// Last random draw. turnoSiguiente uses it for the starting team number and the verse pick
        /// uses it for a dictionary key, so whichever ran last decides its value.
        /// </summary>
        public int rand = 0;
        public int letNum = 0;
        public int currentPlayer = 0;
        public List<string> Players;
        /// <summary>
        /// Cursor over Players that marks whose turn it is. turnoSiguiente advances or resets it,
        /// and aumentarPuntaje reads the digit at the end of the current name to find the score
        /// slot.
        /// </summary>
        System.Collections.Generic.IEnumerator<string> currentP;
        /// <summary>
        /// Next free key for wordsDic. loadVersicles and ReArmVersicles advance it, and after a
        /// renumbering it equals the entry count.
        /// </summary>
        public int id = 0;
        /// <summary>
        /// Verses not yet played. Each one is the whole uppercased file line 'citation|text', and
        /// ReArmVersicles keeps the keys running 0..Count-1 so a random key in that range is
        /// present.
        /// </summary>
        public Dictionary<int, string> wordsDic = new Dictionary<int, string>();
        /// <summary>
        /// Letters already requested for the current verse, in request order. MostrarLetra uses it
        /// to spot repeats and to build the 'Usadas' list; siguienteTexto clears it for each new
        /// verse.
        /// </summary>
        public List<char> letters = new System.Collections.Generic.List<char>();
        public List<int> restricted = new System.Collections.Generic.List<int>();
        public System.Random randNum = new System.Random();
        public System.Random randLet = new System.Random();
        private string _currentVersicleQuote;
        private string currentVersicleText;
        /// <summary>
        /// In video-beam mode the setter also copies the citation to the admin window's label, so
        /// the operator can see the answer that the projected window hides.
        /// </summary>
        private string currentVersicleQuote
        {
            get { return _currentVersicleQuote; }
            set
            {
                _currentVersicleQuote = value;
                if (Global.VideoBeamVersion)
                    AdminWindow.lblValidarCita.Text = value;
            }
        }
        private string currentVersicleToShow;
        private DispatcherTimer dtTime = new DispatcherTimer();
        private bool hasAnswered = false;
        /// <summary>
        /// Created in Window_Loaded only after the configuration dialog is accepted. The dialog,
        /// help, focus and turn methods stop and start it so the countdown pauses while the players
        /// cannot act.
        /// </summary>
        public static DispatcherTimer AnswerTimout;
        public static DispatcherTimer CloseTimer;
        /// <summary>
        /// Holds the popup that is currently open so CloseTimer_Tick and Window_Closing can close
        /// it. ShowPopupMessage replaces it on each call and sets it to null once the dialog
        /// returns.
        /// </summary>
        Message dialog = new Message();
        VideoBeamAdmin AdminWindow = new VideoBeamAdmin();
        /// <summary>
        /// Set when the configuration dialog is cancelled; AnswerTimout_Tick checks it and then
        /// goes into the exit path.
        /// </summary>
        bool close = false;
        /// <summary>
        /// Caption that marks the state after a correct citation. btnSiguiente_Click compares the
        /// button's caption text against it to choose between a new verse and a turn change, so the
        /// two captions must stay different.
        /// </summary>
        public string NextVerseText = "Siguiente Versículo";
        public string DefaultNextButtonText = "Siguiente turno";

        #endregion


        public MainWindow()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Write-only title that the game window and, in video-beam mode, the admin window share,
        /// so both show whose turn it is.
        /// </summary>
        string TitleWpr
        {
            set
            {
                this.Title = value;
                if (Global.VideoBeamVersion)
                    this.AdminWindow.Title = value;
            }
        }

        /// <summary>
        /// Fills wordsDic from versiculos.txt in the application folder. It expects one
        /// 'citation|text' entry per line, and a failure to read the file is only logged, which
        /// leaves the dictionary empty.
        /// </summary>
        private void loadVersicles()
        {
            try
            {
                // Encoding.Default is the system code page, so accented characters in the file are
                // decoded with that code page.
                string[] Lines = System.IO.File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + @"\versiculos.txt", System.Text.Encoding.Default);

                int lnItem = 0;
                foreach (string s in Lines)
                {
                    try
                    {
                        Verse verse = new Verse();
                        verse.id = lnItem;
                        // Split throws for a line with no '|'. The inner catch logs that line and
                        // skips it, and id is not advanced, so the stored keys stay contiguous.
                        string quote = s.Split('|')[0];
                        string text = s.Split('|')[1];
                        verse.Quote = quote;
                        verse.Text = text;
                        // The whole line is stored uppercased. Callers split it again on '|' to
                        // get the citation (part 0) and the text (part 1).
                        this.wordsDic.Add(id, s.ToUpper());
                        id++;
                    }
                    catch (Exception ex)
                    {
                        Global.Log("Error al cargar la línea:" + s);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }
        /// <summary>
        /// Renumbers the remaining entries 0..n-1 after a removal, in the dictionary's enumeration
        /// order. Example: keys {0,1,3} left after removing 2 become {0,1,2} with the same texts.
        /// The random pick needs this because it indexes directly with randNum.Next(0, Count).
        /// </summary>
        private void ReArmVersicles()
        {
            id = 0;
            Dictionary<int, string> dic = new Dictionary<int, string>();
            foreach (KeyValuePair<int, string> i in wordsDic)
            {
                try
                {
                    dic.Add(id, i.Value);
                    id++;
                }
                catch
                {
                    //Do not add
                }
            }
            wordsDic.Clear();
            wordsDic = dic;
        }

        private void btnValidarCita_Click(object sender, EventArgs e)
        {
        }

        private void btnSiguiente_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scales the controls from Global.FontSize. With a base of 40 the verse shows at 40, the
        /// used-letters line at 24 and the labels, inputs and buttons at 20. It runs at start-up
        /// and whenever the config dialog raises its font-size event; any failure is ignored.
        /// </summary>
        private void CambiarTamañoLetrasUI()
        {
            try
            {
                this.lblPuntajes.FontSize = this.lblValidarCita.FontSize = Global.FontSize * 2 / 4;
                this.txtVersiculo.FontSize = Global.FontSize;
                this.txtLetras.FontSize = (Global.FontSize * 3) / 5;
                this.lblValidarCita.FontSize = this.lblPedirLetra.FontSize = this.txtChapter.FontSize = this.txtLetra.FontSize = this.txtVerse.FontSize = this.lblValidarTexto.FontSize = this.btnValidarTexto.FontSize = this.cbxBook.FontSize = this.lblTwoDots.FontSize = this.btnPedirLetra.FontSize = this.btnValidarCita.FontSize = this.txtVerse.FontSize = this.txtChapter.FontSize = this.btnAyuda.FontSize = this.btnSiguiente.FontSize = this.btnRendirse.FontSize = Global.FontSize * 2 / 4;
            }
            catch
            {
                // No hacer nada
            }
        }

        /// <summary>
        /// Announces the next turn in a popup and restarts the countdown. With more than one team,
        /// first=true starts from a randomly drawn team; otherwise currentP moves to the next team,
        /// wrapping from the last team back to the first. With one team it only shows the message,
        /// with the board hidden.
        /// </summary>
        public void turnoSiguiente(string mensaje, bool first)
        {
            bool backToStart = false;

            try
            {
                if (Global.Numberplayers > 1)
                {
                    if (first)
                    {
                        // Random.Next excludes the upper bound, so with 3 teams the draw is 1 or
                        // 2. The loop then leaves currentP positioned on that team.
                        rand = randNum.Next(1, Global.Numberplayers);
                        currentP = Players.GetEnumerator();
                        while (currentP.MoveNext())
                        {
                            // The team number is the last character of names such as 'EQUIPO 2',
                            // parsed as an int.
                            int curPIndex = int.Parse(currentP.Current.Substring(currentP.Current.Length - 1, 1));
                            if (curPIndex == rand)
                            {
                                if (curPIndex + 1 > Global.Numberplayers)
                                {
                                    backToStart = true;
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        int curPIndex = int.Parse(currentP.Current.Substring(currentP.Current.Length - 1, 1));

                        // Example with 3 teams: when 'EQUIPO 3' is current, 3+1 > 3, so the turn
                        // goes back to 'EQUIPO 1'.
                        if (curPIndex + 1 > Global.Numberplayers)
                        {
                            backToStart = true;
                        }
                    }
                    if (!backToStart)
                    {
                        // On the first call the enumerator already sits on the drawn team, so it
                        // is only advanced for later turns.
                        if (!first)
                            currentP.MoveNext();
                        ShowPopupMessage(mensaje + "\r\nSiguiente turno para el " + currentP.Current, "Información", false);
                    }
                    else
                    {
                        // A fresh enumerator starts before the first element, so MoveNext is
                        // needed to land on 'EQUIPO 1'.
                        currentP = Players.GetEnumerator();
                        currentP.MoveNext();
                        ShowPopupMessage(mensaje + "\r\nSiguiente turno para el " + currentP.Current, "Información", false);
                    }
                    TitleWpr = "Juego Bíblico: El lago de juego - Turno para el " + currentP.Current + "!";

                    // The elapsed counter is reset before the timer is restarted, so the new team
                    // gets the full AnswerTimeout.
                    Global.ElapsedSeconds = 0;
                    AnswerTimout.Start();
                }
                else
                {
                    ShowPopupMessage(mensaje, "Información", true);
                    Global.ElapsedSeconds = 0;
                    AnswerTimout.Start();
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Shows a modal Message dialog and returns its result: true for confirm, false for cancel
        /// or on any error. The countdown is paused while the dialog is open, and disableboard also
        /// hides the verse behind it.
        /// </summary>
        public bool ShowPopupMessage(string text, string title = "Información", bool disableboard = true)
        {
            try
            {
                if (disableboard)
                {
                    DisableBoard();
                }
                AnswerTimout.Stop();
                dialog = new Message();
                dialog.ShowMessageDialog(text, title);
                // .Value would throw if ShowDialog returned null. The catch then logs the error
                // and returns false, which callers treat as a 'no'.
                bool t = dialog.ShowDialog().Value;
                if (disableboard)
                {
                    EnableBoard();
                }
                dialog = null;
                // The timer is started again after every dialog that returns, even if it was
                // stopped before the call. Callers that must stay paused stop it again afterwards.
                AnswerTimout.Start();
                return t;
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// True after a correct letter while LeftTimeToAnswer is on. The letter box is then
        /// disabled, so the team can only name the citation or pass. Setting it to false re-enables
        /// and focuses the box, and the setter also runs when the value does not change.
        /// </summary>
        bool HasAnswered
        {
            get
            {
                return this.hasAnswered;
            }
            set
            {
                if (value)
                {
                    this.TxtLetraWrp.IsEnabled = false;
                }
                else
                {
                    this.TxtLetraWrp.IsEnabled = true;
                    this.TxtLetraWrp.Focus();
                }
                this.hasAnswered = value;
            }
        }
        /// <summary>
        /// Runs once when the window is shown and sets the game up. The order of steps matters: the
        /// help texts and the config dialog come first, then the bindings and admin handlers, then
        /// the timer, the teams, the scores and the first turn, and finally the verses and the
        /// first masked verse.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                #region Branding
                //Load help texts
                LoadHelpTexts();
                Config conf = new Config();
                conf.TamañoLetraCambiado += new EventHandler(cfg_TamañoLetraCambiado);
                bool? dialoResult = conf.ShowDialog();

                Global t = new Global();
                t.SendLog();

                // .Value of a null result would throw into the outer catch. A false result leaves
                // the window empty and shuts the app down one second later through
                // CloseTimer_Tick.
                if (!dialoResult.Value)
                {
                    //Close app
                    close = true;
                    CloseTimer = new DispatcherTimer();
                    CloseTimer.IsEnabled = false;
                    CloseTimer.Tick += new EventHandler(CloseTimer_Tick);
                    CloseTimer.Interval = new TimeSpan(0, 0, 1);
                    CloseTimer.Start();
                }
                else
                {
                    #region Assign things

                    List<Book> books = Global.Books;

                    // Item 0 of the book list is selected as the starting state; the citation
                    // checks treat index 0 as 'no book chosen'.
                    this.cbxBook.DisplayMemberPath = "NameToEval";
                    this.cbxBook.ItemsSource = books;
                    this.cbxBook.SelectedIndex = 0;

                    // The projected window hides its own controls, and every admin button, the
                    // letter box and the admin window's closing are wired to the same handlers.
                    if (Global.VideoBeamVersion)
                    {
                        this.btnRendirse.Visibility = this.btnAyuda.Visibility = this.btnSiguiente.Visibility = this.GrdAdmin1.Visibility = System.Windows.Visibility.Hidden;
                        this.AdminWindow.Show();

                        this.AdminWindow.btnRendirse.Click += new RoutedEventHandler(btnRendirse_Click);

                        this.AdminWindow.btnSiguiente.Click += new RoutedEventHandler(btnSiguiente_Click);

                        this.AdminWindow.txtLetra.KeyUp += new KeyEventHandler(txtLetra_KeyUp);

                        this.AdminWindow.btnValCita.Click += new RoutedEventHandler(btnValCita_Click);

                        this.AdminWindow.btnAyuda.Click += new RoutedEventHandler(btnAyuda_Click);

                        this.AdminWindow.Closed += new EventHandler(AdminWindow_Closed);

                    }

                    // AnswerTimout must exist before turnoSiguiente below, because that call
                    // starts it.
                    AnswerTimout = new DispatcherTimer();
                    AnswerTimout.IsEnabled = false;
                    AnswerTimout.Tick += new EventHandler(AnswerTimout_Tick);
                    AnswerTimout.Interval = new TimeSpan(0, 0, 1);

                    CambiarTamañoLetrasUI();
                    Players = new List<string>();
                    if (Global.Numberplayers > 0)
                    {
                        // Names the teams 'EQUIPO 1'..'EQUIPO n'. The turn and score logic depend
                        // on the trailing digit of these names.
                        for (int i = 1; !(i > Global.Numberplayers); i++)
                        {
                            Players.Add("EQUIPO " + i);
                        }
                    }
                    currentP = Players.GetEnumerator();
                    // One score slot per team; slot index is the team number minus 1.
                    puntajes = new int[Global.Numberplayers];

                    // The first turn popup appears before the verses are loaded, with the verse
                    // board still empty.
                    this.turnoSiguiente("Inicio del juego: ", true);
                    Global.Log("Inicio del juego");

                    dtTime = new DispatcherTimer();
                    dtTime.Tick += new EventHandler(dtTime_Tick);

                    loadVersicles();
                    // Random.Next(0, 0) returns 0, so the draw cannot throw on an empty
                    // dictionary; the Count check that follows handles that case.
                    rand = randNum.Next(0, wordsDic.Count);
                    string s = "";
                    if (wordsDic.Count > 0)
                    {
                        s = wordsDic[rand];

                        //Remove from order
                        wordsDic.Remove(rand);
                        // The chosen verse is removed and the keys renumbered so it is not drawn
                        // again during this session.
                        ReArmVersicles();
                    }
                    else
                    {
                        ShowPopupMessage("No hay mas versiculos para jugar :(", "Información", true);
                        Global.Log("Versiculos acabados");
                        return;
                    }
                    currentVersicleText = s.Split(new char[] { '|' })[1];
                    currentVersicleQuote = s.Split(new char[] { '|' })[0];

                    //Assigns the correct CurrentVersicleStepLength depending upon the longest text and the total x line lenght;
                    double linewidht = this.GrdDibujo.Width;
                    // The word count is capped at 10. Example: a 600-unit-wide drawing area with a
                    // 5-word verse gives steps of 120; a 15-word verse gives 600/10 = 60.
                    int longestText = currentVersicleText.Split(new char[] { ' ' }).Count() <= 10 ? currentVersicleText.Split(new char[] { ' ' }).Count() : 10;

                    Global.CurrentVersicleStepLength = linewidht / longestText;
                    // The figure may not move past a point 200 units before the right edge;
                    // bajarPuntaje compares each move against this limit.
                    Global.CurrentVersicleLengthLimit = this.GrdDibujo.Width - 200;

                    // Builds the mask by keeping spaces, commas and periods and turning every
                    // other character into '-'. 'Y dijo, luz.' becomes '- ----, ---.'.
                    for (int i = 0; i < currentVersicleText.Length; i++)
                    {
                        bool isSpace = currentVersicleText[i] == ' ';
                        bool isComma = currentVersicleText[i] == ',';
                        bool isDot = currentVersicleText[i] == '.';
                        if (isSpace) currentVersicleToShow += " ";
                        else if (isComma) currentVersicleToShow += ",";
                        else if (isDot) currentVersicleToShow += ".";
                        else currentVersicleToShow += "-";

                    }
                    this.txtVersiculo.Text = currentVersicleToShow;

                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }
        /// <summary>
        /// Fires one second after the configuration dialog is cancelled. It closes any popup still
        /// open and ends the application with exit code 0.
        /// </summary>
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (dialog != null)
                    dialog.Close();
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
            CloseTimer.Stop();
            System.Windows.Application.Current.Shutdown(0);
        }
        /// <summary>
        /// Fills Global.HelpText from instrucciones.txt, or with an error message naming the path
        /// when the read fails. It also composes the fixed about text for Global.AboutText.
        /// </summary>
        private void LoadHelpTexts()
        {
            string text = "Error al leer el archivo " + AppDomain.CurrentDomain.BaseDirectory + @"\instrucciones.txt";
            try
            {
                text = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + @"\instrucciones.txt", System.Text.Encoding.Default);
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }

            Global.HelpText = text;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Juego Bíblico: El lago de fuego.");
            sb.AppendLine("");
            sb.AppendLine("Desarrollado por Julián Ferrer Soto, miembro activo (no soy representante) de la Congregación Monte Claro (Villa Nueva), Asociación Regional, Unión del Norte.");
            sb.AppendLine("");
            sb.AppendLine("Para el desarrollo de una mejor sociedad de jóvenes.");
            sb.AppendLine("");
            sb.AppendLine("Contacto, sugerencias e información a mis correos autor@example.com o sugerencias@example.com.");
            sb.AppendLine("");
            sb.AppendLine("Dios Te Bendiga");

            Global.AboutText = sb.ToString();
        }

        private void AdminWindow_Closing(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Closing the admin window goes through the same exit confirmation as the main window.
        /// </summary>
        private void AdminWindow_Closed(object sender, EventArgs e)
        {
            this.Window_Closing(null, null);
        }

        /// <summary>
        /// Lets the operator award a citation said out loud. It gives the single
        /// CorrectAnswerPoints, not the double amount a typed citation earns, reveals the verse and
        /// then moves to a new one.
        /// </summary>
        private void btnValCita_Click(object sender, RoutedEventArgs e)
        {
            ShowPopupMessage(this.currentVersicleQuote + " es correcto! (+" + Global.CorrectAnswerPoints + " puntos)", "Información", false);
            this.txtVersiculo.Text = currentVersicleText;

            string p = Global.Numberplayers > 1 ? this.currentP.Current : "";
            Global.Log(p + " cita válida (administrador otorga).");
            this.aumentarPuntaje(Global.CorrectAnswerPoints);
            AnswerTimout.Stop();
            this.TxtLetraWrp.Focus();
            this.siguienteTexto(false);
        }

        private void dtTime_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// One-second tick. It colours the countdown label by the time used, counts down, and when
        /// time runs out it applies a penalty or passes the turn. Once the figure cannot move any
        /// further it ends the round.
        /// </summary>
        private void AnswerTimout_Tick(object sender, EventArgs e)
        {
            if (close)
            {
                AdminWindow_Closed(null, null);
            }
            if (!HasAnswered)
            {
                // Integer thirds. With AnswerTimeout 30, third is 10: elapsed 0–10 shows green,
                // 11–19 orange, and 20 or more red.
                int third = Global.AnswerTimeout / 3;
                if (Global.ElapsedSeconds <= third)
                {
                    this.lblTiempo.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 158, 30));
                }
                else if (Global.ElapsedSeconds > (third) && Global.ElapsedSeconds < (third * 2))
                {
                    this.lblTiempo.Foreground = new SolidColorBrush(Color.FromArgb(255, 238, 125, 52));
                }
                else
                {
                    this.lblTiempo.Foreground = new SolidColorBrush(Color.FromArgb(255, 202, 33, 33));
                }
            }
            else
            {
                // After a correct letter the label stays green, because that team's time is no
                // longer under pressure.
                this.lblTiempo.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 158, 30));
            }
            if (Global.Numberplayers > 1)
            {
                // The limit is crossed only when elapsed exceeds AnswerTimeout. With 30, the label
                // counts 30 down to 0, and the next tick, at elapsed 31, ends the turn.
                if (Global.ElapsedSeconds > Global.AnswerTimeout)
                {
                    if (!HasAnswered)
                    {
                        Global.Log(this.currentP.Current + " el tiempo se acabó.");
                        // A team that let time run out without answering is penalised before the
                        // turn passes. If the figure cannot move any further, the round is lost
                        // instead.
                        if (bajarPuntaje())
                        {
                            this.turnoSiguiente("El tiempo se acabó!", false);
                            HasAnswered = false;
                        }
                        else
                        {
                            this.FinalizarJuego();
                            return;
                        }
                    }
                    else
                    {
                        // A team that already hit a letter and then ran out of time loses the turn
                        // without a penalty.
                        this.turnoSiguiente("El tiempo para descifrar el texto se acabó.", false);
                        HasAnswered = false;
                    }
                    Global.ElapsedSeconds = 0;
                }
                else
                {
                    // The label is written before the counter is increased, so it shows the full
                    // AnswerTimeout on the first tick.
                    lblTiempo.Text = "El " + this.currentP.Current + " tiene " + (Global.AnswerTimeout - Global.ElapsedSeconds).ToString() + " segundos.";
                    Global.ElapsedSeconds++;
                }
            }
            else
            {
                if (Global.ElapsedSeconds > Global.AnswerTimeout)
                {
                    if (!HasAnswered)
                    {
                        Global.Log("El tiempo se acabó.");
                        // With a single team, the turn message is shown before the penalty is
                        // applied, the reverse of the multi-team order.
                        this.turnoSiguiente("!El tiempo se acabó!", false);
                        if (bajarPuntaje())
                        {
                            HasAnswered = false;
                        }
                        else
                        {
                            this.FinalizarJuego();
                            HasAnswered = false;
                            return;
                        }
                    }
                    else
                    {
                        this.turnoSiguiente("El tiempo para descifrar el texto se acabó.", false);
                        HasAnswered = false;
                    }
                    Global.ElapsedSeconds = 0;
                }
                else
                {
                    lblTiempo.Text = "Usted tiene " + (Global.AnswerTimeout - Global.ElapsedSeconds).ToString() + " segundos.";
                    Global.ElapsedSeconds++;
                }
            }
        }

        private void AnswerTimout_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {

        }

        void cfg_TamañoLetraCambiado(object sender, EventArgs e)
        {
            CambiarTamañoLetrasUI();
        }

        private void txtValidarCita_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Loads the next verse and starts a new round. It resets the figure, inputs, used letters,
        /// masks and turn order, then draws and masks a random remaining verse. advertir asks for
        /// confirmation first when the current verse is still unsolved. When no verses remain it
        /// only shows a notice.
        /// </summary>
        private void siguienteTexto(bool advertir)
        {
            try
            {
                if (advertir)
                {
                    if (this.txtVersiculo.Text != currentVersicleText)
                    {
                        if (!ShowPopupMessage("Esta seguro de dejar éste versículo sin resolver?", "Confirmación", true))
                            return;
                        Global.Log("Deja versículo sin ressolver");
                    }
                }
                // The figure goes back to the left edge, so the penalty budget starts over with
                // each verse.
                Canvas.SetLeft(this.Imgperson, 0);

                this.cbxBook.SelectedIndex = 0;//dropdownbox
                this.txtVerse.Text = this.txtChapter.Text = "";//textbox izquierda textbox derecha

                // Each new verse starts from a freshly drawn random team rather than continuing
                // the rotation.
                currentP = Players.GetEnumerator();
                turnoSiguiente("Inicio del juego: ", true);

                this.HasAnswered = false;

                this.txtVersiculo.Text = "";

                this.txtLetras.Text = "";
                // The mask is reset to empty so the loop below builds it from scratch.
                this.currentVersicleToShow = this.currentVersicleText = this.currentVersicleQuote = "";

                restricted.Clear();
                letters.Clear();


                rand = randNum.Next(0, wordsDic.Count);
                string s = "";
                if (wordsDic.Count > 0)
                {
                    s = wordsDic[rand];

                    //Remove from order
                    wordsDic.Remove(rand);
                    ReArmVersicles();
                }
                else
                {
                    ShowPopupMessage("No hay mas versículos para jugar :(", "Información", true);
                    Global.Log("se acaban los versiculos");
                    return;
                }
                currentVersicleText = s.Split(new char[] { '|' })[1];
                currentVersicleQuote = s.Split(new char[] { '|' })[0];

                //Assigns the correct CurrentVersicleStepLength depending upon the longest text and the total x line lenght;
                double linewidht = this.GrdDibujo.Width;
                // Same step calculation as at start-up: the drawing width divided by the word
                // count, with the count capped at 10.
                int longestText = currentVersicleText.Split(new char[] { ' ' }).Count() <= 10 ? currentVersicleText.Split(new char[] { ' ' }).Count() : 10;

                Global.CurrentVersicleStepLength = linewidht / longestText;
                Global.CurrentVersicleLengthLimit = this.GrdDibujo.Width - 200;

                // This mask also keeps ; : ¿ ? ¡ ! visible, so players never have to guess
                // punctuation.
                for (int i = 0; i < currentVersicleText.Length; i++)
                {
                    bool isSpace = currentVersicleText[i] == ' ';
                    bool isComma = currentVersicleText[i] == ',';
                    bool isDot = currentVersicleText[i] == '.';
                    bool isSemi = currentVersicleText[i] == ';';
                    bool isDots = currentVersicleText[i] == ':';
                    bool isInverted = currentVersicleText[i] == '¿';
                    bool isQuestion = currentVersicleText[i] == '?';
                    bool isInvertedExcl = currentVersicleText[i] == '¡';
                    bool isExcl = currentVersicleText[i] == '!';
                    if (isSpace) currentVersicleToShow += " ";
                    else if (isComma) currentVersicleToShow += ",";
                    else if (isDot) currentVersicleToShow += ".";
                    else if (isSemi) currentVersicleToShow += ";";
                    else if (isDots) currentVersicleToShow += ":";
                    else if (isInverted) currentVersicleToShow += "¿";
                    else if (isQuestion) currentVersicleToShow += "?";
                    else if (isInvertedExcl) currentVersicleToShow += "¡";
                    else if (isExcl) currentVersicleToShow += "!";
                    else currentVersicleToShow += "-";
                }
                this.txtVersiculo.Text = currentVersicleToShow.ToUpper();
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// A single button for two actions. When its caption is NextVerseText, set after a correct
        /// citation, it loads a new verse and restores the caption. Otherwise it passes the turn,
        /// asking for confirmation only if the team has not hit a letter this turn.
        /// </summary>
        private void btnSiguiente_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Content.ToString() == this.NextVerseText)
            {
                this.siguienteTexto(false);
                (sender as Button).Content = this.DefaultNextButtonText;
                HasAnswered = false;
                return;
            }
            else if (!hasAnswered)
            {
                if (ShowPopupMessage("Esta seguro de pasar al siguiente turno?", "Información", true))
                {
                    string p = Global.Numberplayers > 1 ? this.currentP.Current : "";
                    Global.Log(p + " pasa su turno.");
                }
                else
                {
                    return;
                }
            }
            // A confirmed pass costs no penalty; the next team gets a fresh countdown.
            this.turnoSiguiente("¿Estas listo?", false);
            HasAnswered = false;
        }

        /// <summary>
        /// Letter input used by the turn logic: the admin window's box in video-beam mode,
        /// otherwise the game window's own box.
        /// </summary>
        private TextBox TxtLetraWrp
        {
            get
            {
                if (Global.VideoBeamVersion)
                    return AdminWindow.txtLetra;
                else
                    return txtLetra;
            }
        }

        /// <summary>
        /// Picks the admin window's next button in video-beam mode and the game window's own button
        /// otherwise.
        /// </summary>
        private Button BtnSiguienteWrp
        {
            get
            {
                if (Global.VideoBeamVersion)
                    return AdminWindow.btnSiguiente;
                else
                    return btnSiguiente;
            }
        }

        /// <summary>
        /// Enter in the letter box requests the letter while the verse is unsolved. More than one
        /// character only shows a warning, and an empty box does nothing. The box and the citation
        /// inputs are cleared after each Enter.
        /// </summary>
        private void txtLetra_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txt = (sender as TextBox);
            try
            {
                if (this.txtVersiculo.Text.ToUpper() != currentVersicleText.ToUpper())
                {
                    if (e.Key == Key.Return)
                    {
                        if (txt.Text.Length == 1)
                        {
                            MostrarLetra(txt.Text.ToUpper()[0]);
                        }
                        else if (txt.Text.Length != 0)
                        {
                            
                            ShowPopupMessage("Solo escriba una letra", "Validación!", true);
                            this.Focus();
                        }
                        txt.Text = "";
                        this.cbxBook.SelectedIndex = 0;//dropdownbox
                        this.txtChapter.Text = this.txtVerse.Text = "";//textbox izquierda textbox derecha
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Reveals every position where the letter occurs and updates the used-letters list. It
        /// then scores the request as a hit, a miss or a repeat, each miss or repeat moving the
        /// figure. It also detects a fully solved verse and decides whether the same team keeps the
        /// turn.
        /// </summary>
        private void MostrarLetra(char letter)
        {
            try
            {
                bool hasLetter = false;
                bool wasPrevAsk = false;
                bool mustAddLetter = false;
                for (int i = 0; i < currentVersicleText.Length; i++)
                {
                    // Blocks the UI thread for 5 ms per character. A 200-character verse pauses
                    // for about one second.
                    System.Threading.Thread.Sleep(5);
                    // The comparison text is uppercased with its accented vowels replaced, so
                    // asking for 'A' also matches 'á' in the verse.
                    if (currentVersicleText.ToUpper().Replace('Á', 'A').Replace('É', 'E').Replace('Í', 'I').Replace('Ó', 'O').Replace('Ú', 'U')[i] == letter)
                    {
                        // The first match of a new letter marks a hit and records the letter.
                        // Later matches in the same call see mustAddLetter and are not counted as
                        // repeats. A letter recorded before the call sets wasPrevAsk, so hit and
                        // repeat exclude each other.
                        if (!letters.Contains(letter))
                        {
                            hasLetter = true;
                            letters.Add(letter);
                            mustAddLetter = true;
                        }
                        else if (!mustAddLetter)
                        {
                            wasPrevAsk = true;
                        }
                        // Splices one revealed character into the mask. Example: mask '---' with
                        // i=1 becomes '-' + 'A' + '-'.
                        string c1 = currentVersicleToShow.Substring(0, i);
                        string c = currentVersicleToShow.Substring((i + 1), currentVersicleToShow.Length - c1.Length - 1);
                        string d1 = currentVersicleText.Substring(0, i);
                        string d = currentVersicleText.Substring((i + 1), currentVersicleText.Length - d1.Length - 1);
                        var ltr = letter;
                        // The verse's accented uppercase vowel is shown in place of the typed
                        // plain vowel.
                        if (currentVersicleText.ToUpper()[i] == 'Á') ltr = 'Á';
                        if (currentVersicleText.ToUpper()[i] == 'É') ltr = 'É';
                        if (currentVersicleText.ToUpper()[i] == 'Í') ltr = 'Í';
                        if (currentVersicleText.ToUpper()[i] == 'Ó') ltr = 'Ó';
                        if (currentVersicleText.ToUpper()[i] == 'Ú') ltr = 'Ú';
                        currentVersicleToShow = c1 + ltr + c;
                    }
                }
                // A missed letter is recorded too, so asking for it again later counts as a
                // repeat.
                if (!letters.Contains(letter))
                {
                    letters.Add(letter);
                    mustAddLetter = true;
                }
                txtLetras.Text = "";
                StringBuilder sb = new StringBuilder();
                sb.Append("Usadas: ");
                foreach (char letraCompletada in letters)
                {
                    sb.Append(letraCompletada);
                    sb.Append(", ");
                }
                // Drops the trailing ', '. letters holds at least this letter here, so the list is
                // never empty. Example: 'Usadas: A, E'.
                this.txtLetras.Text = sb.ToString().Substring(0, sb.Length - 2).ToUpper();

                this.txtVersiculo.Text = currentVersicleToShow.ToUpper();

                string resulttxt = "";
                string p = "";
                if (Global.Numberplayers > 1)
                {
                    p = this.currentP.Current;
                }
                else
                {
                    p = "";
                }
                // A repeat or a miss moves the figure and stops the countdown. If the figure
                // cannot move, FinalizarJuego ends the round and returns before the solved check.
                if (wasPrevAsk)
                {
                    Global.Log(p + " la letra ya habia sido pedida.");
                    if (bajarPuntaje())
                    {
                        resulttxt = ":'( La letra " + letter + " ya habia sido pedida!";
                        AnswerTimout.Stop();
                    }
                    else
                    {
                        this.FinalizarJuego();
                        return;
                    }
                }
                else if (hasLetter)
                {
                    Global.Log(p + " la letra si estaba.");
                    aumentarPuntaje(Global.CorrectLetterPoint);
                    resulttxt = ":) La letra " + letter + " si estaba!";
                    AnswerTimout.Stop();
                }
                else
                {
                    Global.Log(p + " la letra no estaba.");
                    if (bajarPuntaje())
                    {
                        resulttxt = ":( La letra " + letter + " no estaba!";
                        AnswerTimout.Stop();
                    }
                    else
                    {
                        this.FinalizarJuego();
                        return;
                    }
                }
                // A letter that completes the mask earns CorrectAnswerPoints on top of the letter
                // points.
                if (txtVersiculo.Text.ToUpper() == this.currentVersicleText.ToUpper())
                {
                    Global.Log(p + " versículo descifrado.");
                    ShowPopupMessage("Versiculo descifrado: " + currentVersicleQuote + " (+" + Global.CorrectAnswerPoints + " puntos)", "Información", false);
                    aumentarPuntaje(Global.CorrectAnswerPoints);
                }
                else
                {
                    // With LeftTimeToAnswer on, a hit keeps the turn and locks the letter box so
                    // the team can only name the citation or pass. A miss passes the turn. With it
                    // off, every request passes the turn.
                    if (Global.LeftTimeToAnswer)
                    {
                        if (hasLetter)
                        {
                            HasAnswered = true;
                            ShowPopupMessage(resulttxt, "Información", false);
                        }
                        else
                        {
                            this.turnoSiguiente(resulttxt + "\r\n¿Estas listo?", false);
                            HasAnswered = false;
                        }
                    }
                    else
                    {
                        this.turnoSiguiente(resulttxt, false);
                        HasAnswered = false;
                    }
                }
                this.Focus();
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Applies one penalty by moving the figure right by CurrentVersicleStepLength, and returns
        /// false when the move would reach the limit. Example: width 600 gives a limit of 400 and a
        /// step of 120, so positions go 120, 240, 360; the fourth penalty would reach 480, so it
        /// returns false.
        /// </summary>
        private bool bajarPuntaje()
        {
            Vector offset = VisualTreeHelper.GetOffset(Imgperson);
            if (Global.CurrentVersicleStepLength + offset.X < Global.CurrentVersicleLengthLimit)
            {
                Canvas.SetLeft(this.Imgperson, Global.CurrentVersicleStepLength + offset.X);
                // A one-second block on the UI thread after the move.
                System.Threading.Thread.Sleep(1000);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Per-team score totals, created in Window_Loaded with one slot per team; they carry over
        /// from verse to verse.
        /// </summary>
        int[] puntajes 
        { get; set; }

        /// <summary>
        /// Adds points to the current team, or to slot 0 with a single team, and rewrites the score
        /// label. Example with two teams: 'EQUIPO 1= 5 | EQUIPO 2= 0 '. Removing the last two
        /// characters drops the final '| '.
        /// </summary>
        private void aumentarPuntaje(int puntos)
        {
            if (Global.Numberplayers > 1)
            {
                int currentPlayer = int.Parse(currentP.Current.Substring(currentP.Current.Length - 1, 1));
                puntajes[currentPlayer - 1] = puntajes[currentPlayer - 1] + puntos;
                int i = 0;
                string s = "";
                foreach (string player in Players)
                {
                    s += player + "= " + puntajes[i] + " | ";
                    i++;
                }
                this.lblPuntajes.Text = s.Substring(0, s.Length - 2);
            }
            else
            {
                int currentPlayer = 1;
                puntajes[currentPlayer - 1] = puntajes[currentPlayer - 1] + puntos;
                int i = 0;
                string s = "";
                foreach (string player in Players)
                {
                    s += player + "= " + puntajes[i] + " | ";
                    i++;
                }
                this.lblPuntajes.Text = s.Substring(0, s.Length - 2);
            }
        }

        /// <summary>
        /// Ends a lost round: the figure is placed at x=610, the verse and its citation are
        /// revealed and logged, and a new verse is loaded.
        /// </summary>
        private void FinalizarJuego()
        {
            Canvas.SetLeft(this.Imgperson, 610);
            System.Threading.Thread.Sleep(1000);
            Global.Log("El texto era: " + currentVersicleQuote);
            this.txtVersiculo.Text = currentVersicleText;
            ShowPopupMessage("Has perdido!", "!Perdiste!", false);
            this.siguienteTexto(false);
        }

        /// <summary>
        /// Enter in the citation inputs checks the citation against the current verse. A match
        /// earns double points, reveals the verse and switches the next button to NextVerseText. A
        /// mismatch while the verse is unsolved costs a penalty and passes the turn.
        /// </summary>
        private void txtValidarCita_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    int ch = 0, vrs;
                    string p = Global.Numberplayers > 1 ? this.currentP.Current : "";
                    // The chapter and verse must parse as integers and the book must not be item
                    // 0. Otherwise the check stops with a message and costs nothing.
                    if (!int.TryParse(txtChapter.Text, out ch) || !int.TryParse(txtVerse.Text, out vrs) || this.cbxBook.SelectedIndex == 0)
                    {
                        ShowPopupMessage("Debe especificar libro, capítulo y versículo!", "Información", true);
                        return;
                    }
                    // The citation is rebuilt in the same form as the file's citation part.
                    // Example: NameToEval 'JUAN', chapter '03', verse '16' gives 'JUAN 3:16',
                    // because the parsed integers drop leading zeros.
                    string txt = (this.cbxBook.SelectedItem as Book).NameToEval + " " + ch + ":" + vrs;
                    
                    if (txt.ToUpper() == this.currentVersicleQuote.ToUpper())
                    {
                        Global.Log(p + " cita válida.");
                        ShowPopupMessage(txt + " es correcto! (+" + (Global.CorrectAnswerPoints * 2) + " puntos)", "Información", false);
                        this.txtVersiculo.Text = currentVersicleText;
                        this.cbxBook.SelectedIndex = 0;
                        this.txtVerse.Text = this.txtChapter.Text = "";
                        aumentarPuntaje(Global.CorrectAnswerPoints * 2);
                        // Changes the caption so the next click on that button loads a new verse
                        // instead of passing the turn.
                        this.btnSiguiente.Content = NextVerseText;
                        AnswerTimout.Stop();
                    }
                    else
                    {
                        // A wrong citation after the verse is already revealed only returns focus
                        // to the letter box and costs nothing.
                        if (this.txtVersiculo.Text.ToUpper() != this.currentVersicleText.ToUpper())
                        {
                            Global.Log(p + " la cita es incorrecta.");
                            if (bajarPuntaje())
                            {
                                this.turnoSiguiente(txt + " es INCORRECTO! ¿Estas listo?", false);
                                this.cbxBook.SelectedIndex = 0;
                                this.txtVerse.Text = this.txtChapter.Text = "";
                                HasAnswered = false;
                            }
                            else
                            {
                                this.FinalizarJuego();
                                return;
                            }
                        }
                    }
                    this.TxtLetraWrp.Focus();
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Gives up the current verse after confirmation. It reveals the verse and its citation
        /// without any penalty, then loads a new verse.
        /// </summary>
        private void btnRendirse_Click(object sender, RoutedEventArgs e)
        {
            if (ShowPopupMessage("¿Esta seguro de rendirse?", "Rendirse?", true))
            {
                Global.Log("Se rinden texto: " + currentVersicleQuote);
                this.txtVersiculo.Text = currentVersicleText;
                ShowPopupMessage(currentVersicleQuote, "Te rendiste!", false);
                this.siguienteTexto(false);
            }
        }

        /// <summary>
        /// Hides only the verse text, so it is not visible behind a dialog.
        /// </summary>
        public void DisableBoard()
        {
            this.txtVersiculo.Visibility = Visibility.Hidden;
        }
        public void EnableBoard()
        {
            this.txtVersiculo.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// The countdown and the verse are paused and hidden while the modal help window is open.
        /// </summary>
        private void btnAyuda_Click(object sender, RoutedEventArgs e)
        {
            DisableBoard();
            AnswerTimout.Stop();
            Help h = new Help();
            h.ShowDialog();
            EnableBoard();
            AnswerTimout.Start();
        }

        /// <summary>
        /// Asks before exiting. If the player confirms, the countdown stops, the final scores are
        /// logged and, after a two-second pause, the application shuts down. If not, the close is
        /// cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (ShowPopupMessage("¿Esta seguro de salir del juego?", "Información", true))
                {
                    try
                    {
                        if (dialog != null)
                            dialog.Close();
                    }
                    catch
                    {
                        //Si no se puede ocultar, pues no se oculta...
                    }
                    AnswerTimout.Stop();
                    Global.Log("Cierra el juego, puntaje:" + this.lblPuntajes.Text);
                    System.Threading.Thread.Sleep(2000);

                    System.Windows.Application.Current.Shutdown(0);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch(Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        private void txtVerse_GotFocus(object sender, RoutedEventArgs e)
        {
            controlGotFocus();
        }

        private void txtChapter_GotFocus(object sender, RoutedEventArgs e)
        {
            controlGotFocus();
        }
        private void cbxBook_GotFocus(object sender, RoutedEventArgs e)
        {
            controlGotFocus();
        }
        private void cbxBook_LostFocus(object sender, RoutedEventArgs e)
        {
            controlLostFocus();
        }

        private void txtChapter_LostFocus(object sender, RoutedEventArgs e)
        {
            controlLostFocus();
        }

        private void txtVerse_LostFocus(object sender, RoutedEventArgs e)
        {
            controlLostFocus();
        }

        /// <summary>
        /// Focus entering the book, chapter or verse inputs pauses the countdown, and leaving them
        /// resumes it, so time spent typing a citation is not counted.
        /// </summary>
        private void controlGotFocus()
        {
            AnswerTimout.Stop();
        }

        private void controlLostFocus()
        {
            AnswerTimout.Start();
        }

        /// <summary>
        /// Lets the operator confirm a spoken answer. The dialog shows the citation and text, so
        /// the operator is told to scroll and keep it off the projector. A confirmation awards
        /// CorrectAnswerPoints and loads a new verse.
        /// </summary>
        private void btnValidarTexto_Click(object sender, RoutedEventArgs e)
        {
            if (ShowPopupMessage("Baje mediante el scroll para ver la cita y el texto, evite mostrar en el proyector la respuesta -->" + Environment.NewLine + Environment.NewLine + Environment.NewLine + currentVersicleQuote + " \"" + currentVersicleText + "\" Es correcto?", "Confirmación", false))
            {
                this.txtVersiculo.Text = currentVersicleText;
                ShowPopupMessage("Es correcto! (+" + Global.CorrectAnswerPoints + " puntos)", "Información", false);
                string p = Global.Numberplayers > 1 ? this.currentP.Current : "";
                Global.Log(p + " cita válida (administrador otorga).");
                this.aumentarPuntaje(Global.CorrectAnswerPoints);
                AnswerTimout.Stop();
                this.TxtLetraWrp.Focus();
                this.siguienteTexto(false);
            }
        }

        /// <summary>
        /// Button form of the letter request. It reads the game window's letter box without
        /// checking for Enter and otherwise behaves like txtLetra_KeyUp.
        /// </summary>
        private void btnPedirLetra_Click(object sender, RoutedEventArgs e)
        {
            TextBox txt = txtLetra;
            try
            {
                if (this.txtVersiculo.Text.ToUpper() != currentVersicleText.ToUpper())
                {
                    if (txt.Text.Length == 1)
                    {
                        MostrarLetra(txt.Text.ToUpper()[0]);
                    }
                    else if (txt.Text.Length != 0)
                    {

                        ShowPopupMessage("Solo escriba una letra", "Validación!", true);
                        this.Focus();
                    }
                    txt.Text = "";
                    this.cbxBook.SelectedIndex = 0;//dropdownbox
                    this.txtChapter.Text = this.txtVerse.Text = "";//textbox izquierda textbox derecha
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Button form of the citation check. It follows txtValidarCita_KeyUp without waiting for
        /// Enter: double points for a match, and a penalty plus a turn change for a wrong citation
        /// while the verse is unsolved.
        /// </summary>
        private void btnValidarCita_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                int ch = 0, vrs;
                string p = Global.Numberplayers > 1 ? this.currentP.Current : "";
                if (!int.TryParse(txtChapter.Text, out ch) || !int.TryParse(txtVerse.Text, out vrs) || this.cbxBook.SelectedIndex == 0)
                {
                    ShowPopupMessage("Debe especificar libro, capítulo y versículo!", "Información", true);
                    return;
                }
                string txtcita = (this.cbxBook.SelectedItem as Book).NameToEval + " " + ch + ":" + vrs;

                if (txtcita.ToUpper() == this.currentVersicleQuote.ToUpper())
                {
                    Global.Log(p + " cita válida.");
                    ShowPopupMessage(txtcita + " es correcto! (+" + (Global.CorrectAnswerPoints * 2) + " puntos)", "Información", false);
                    this.txtVersiculo.Text = currentVersicleText;
                    this.cbxBook.SelectedIndex = 0;
                    this.txtVerse.Text = this.txtChapter.Text = "";
                    aumentarPuntaje(Global.CorrectAnswerPoints * 2);
                    this.btnSiguiente.Content = NextVerseText;
                    AnswerTimout.Stop();
                }
                else
                {
                    if (this.txtVersiculo.Text.ToUpper() != this.currentVersicleText.ToUpper())
                    {
                        Global.Log(p + " la cita es incorrecta.");
                        if (bajarPuntaje())
                        {
                            this.turnoSiguiente(txtcita + " es INCORRECTO! ¿Estas listo?", false);
                            this.cbxBook.SelectedIndex = 0;
                            this.txtVerse.Text = this.txtChapter.Text = "";
                            HasAnswered = false;
                        }
                        else
                        {
                            this.FinalizarJuego();
                            return;
                        }
                    }
                }
                this.TxtLetraWrp.Focus();
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }
    }
}
