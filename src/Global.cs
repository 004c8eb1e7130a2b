/*
 * Holds the game's settings and running state in static fields behind plain get/set properties, so
 * every part of the program reads and writes one shared copy with no validation or locking. Log
 * appends a timestamped line to log.txt in the application base directory and drops any I/O error.
 * SendLog starts a thread that runs SendDataAsync, which, when SendDebugData is set, mails the log
 * together with opciones.txt and versiculos.txt if they exist, and deletes the log once the send
 * succeeds. It then deletes the log if it has grown past 1000 lines. Books builds a fresh list
 * each time it is read: a placeholder entry first, then the 66 book names in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Net.Mail;
using System.Net;
using System.Linq;
using System.Net.Sockets;

namespace Versiculos
{
    /// <summary>
    /// Static members carry all the state, so an instance is needed only to call SendLog or
    /// SendDataAsync, and it reads the same static fields as every other caller.
    /// </summary>
    public class Global
    {
        #region variables

        /// <summary>
        /// Static fields start at their type defaults (0, false, null) until a caller assigns the
        /// matching property; nothing here loads them from a file.
        /// </summary>
        private static int _fontsize;
        private static bool _penalize;
        private static int _numberplayers;
        private static int _answertimeout;
        private static int _correctletterpoint;
        private static int _correctanswerpoints;
        /// <summary>
        /// Shared between whoever advances the clock and whoever reads it; there is no
        /// synchronization here, so callers on different threads must coordinate themselves.
        /// </summary>
        private static int _elapsedseconds;
        private static bool _lefttimetoanswer;
        private static bool _videobeamversion;
        private static bool _senddebugdata;
        private static bool _isfullscreen;
        /// <summary>
        /// Stays null, not empty, until HelpText is assigned, so readers must handle null.
        /// </summary>
        private static string _helptext;
        private static string _abouttext;
        /// <summary>
        /// This and _currentversiclelengthlimit are doubles exposed through the properties at the
        /// end of the class; they have no bounds checks, so zero or negative values are stored as
        /// given.
        /// </summary>
        private static double _currentversiclesteplength;
        private static double _currentversiclelengthlimit;

        #endregion variables

        #region properties

        public static int FontSize
        {
            get { return _fontsize; }
            set { _fontsize = value; }
        }

        public static bool Penalize
        {
            get { return _penalize; }
            set { _penalize = value; }
        }

        public static int Numberplayers
        {
            get { return _numberplayers; }
            set { _numberplayers = value; }
        }

        /// <summary>
        /// Stores whatever integer is assigned, including zero or negative values; the unit and
        /// range are up to the code that reads it.
        /// </summary>
        public static int AnswerTimeout
        {
            get { return _answertimeout; }
            set { _answertimeout = value; }
        }

        /// <summary>
        /// Plain pass-through; the scoring arithmetic that uses this and CorrectAnswerPoints is
        /// done by the callers.
        /// </summary>
        public static int CorrectLetterPoint
        {
            get { return _correctletterpoint; }
            set { _correctletterpoint = value; }
        }

        public static int CorrectAnswerPoints
        {
            get { return _correctanswerpoints; }
            set { _correctanswerpoints = value; }
        }

        public static int ElapsedSeconds
        {
            get { return _elapsedseconds; }
            set { _elapsedseconds = value; }
        }

        /// <summary>
        /// Plain flag with no logic of its own; it changes only when some caller assigns it.
        /// </summary>
        public static bool LeftTimeToAnswer
        {
            get { return _lefttimetoanswer; }
            set { _lefttimetoanswer = value; }
        }

        public static bool VideoBeamVersion
        {
            get
            {
                return _videobeamversion;
            }
            set
            {
                _videobeamversion = value;
            }
        }

        /// <summary>
        /// Gates the mailing branch in SendDataAsync; when false, that method only does the size
        /// check on log.txt.
        /// </summary>
        public static bool SendDebugData
        {
            get
            {
                return _senddebugdata;
            }
            set
            {
                _senddebugdata = value;
            }
        }

        public static bool IsFullScreen
        {
            get { return _isfullscreen; }
            set { _isfullscreen = value; }
        }

        public static string HelpText
        {
            get
            {
                return _helptext;
            }
            set
            {
                _helptext = value;
            }
        }

        public static string AboutText
        {
            get
            {
                return _abouttext;
            }
            set
            {
                _abouttext = value;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Opens, writes and closes the file on every call, so each entry is on disk before the
        /// method returns and a later crash does not lose it. Any exception, such as a locked file
        /// or a denied write, is caught and discarded, so logging never interrupts the caller. The
        /// timestamp uses DateTime.Now.ToString(), so its format follows the current culture.
        /// </summary>
        public static void Log(string text)
        {
            StreamWriter sw = null;
            try
            {
                // The true argument opens in append mode and creates log.txt if it does not exist
                // yet; the file is written as UTF-8.
                sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt", true, Encoding.UTF8);
                
                // Flush pushes the line to the file while the writer is still open, before the
                // finally block disposes it.
                sw.WriteLine(DateTime.Now.ToString() + ": " + text);
                sw.Flush();
            }
            catch
            {
            }
            finally
            {
                // sw stays null when the StreamWriter constructor itself throws, so the check
                // keeps Dispose from raising a NullReferenceException inside finally.
                if (sw != null)
                    sw.Dispose();
            }
        }

        /// <summary>
        /// SendDataAsync matches ParameterizedThreadStart because it takes an object, and Start()
        /// with no argument passes null as that object. A new Thread is a foreground thread by
        /// default, so the process keeps running until the send finishes. The caller gets no result
        /// and never sees an exception from the work.
        /// </summary>
        public void SendLog()
        {
            Thread thr = new Thread(SendDataAsync);
            thr.Start();
        }

        /// <summary>
        /// Runs on the thread started by SendLog and blocks it for the whole SMTP exchange. Every
        /// exception, from file reads or from the mail send, ends in the empty catch, so failures
        /// leave the files in place and report nothing.
        /// </summary>
        public void SendDataAsync(object target)
        {
            try
            {
                if (SendDebugData)
                {
                    // Nothing is mailed when log.txt is missing, even if the options or verse
                    // files exist.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt"))
                    {
                        // The body starts with a header, a blank line and the full log text; the
                        // reader's default UTF-8 matches the encoding Log writes with.
                        StreamReader s = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt");
                        string text = "Log del juego:\r\n";
                        text += Environment.NewLine;
                        text += s.ReadToEnd();
                        s.Close();
                        text += Environment.NewLine;
                        // The options and verse sections are added only when their files exist,
                        // each under its own header and followed by a newline, so a missing file
                        // simply shortens the message.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\opciones.txt"))
                        {
                            s = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\opciones.txt");
                            text += "Opciones:\r\n";
                            text += Environment.NewLine;
                            text += s.ReadToEnd();
                            s.Close();
                            text += Environment.NewLine;
                        }
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\versiculos.txt"))
                        {
                            s = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\versiculos.txt");
                            text += "versiculos:\r\n";
                            text += Environment.NewLine;
                            text += s.ReadToEnd();
                            s.Close();
                            text += Environment.NewLine;
                        }
                        // The subject carries the machine and user names so reports from different
                        // installations can be told apart; the body is the text built above.
                        MailMessage mail = new MailMessage();
                        SmtpClient SmtpServer = new SmtpClient();
                        mail.From = new MailAddress("debug.sender@mail.example");
                        mail.To.Add("debug.receiver@mail.example");
                        mail.Subject = "Versiculos: " + Environment.MachineName + ", " + Environment.UserName;
                        mail.Body = text;

                        // Port 587 with EnableSsl upgrades the connection with STARTTLS.
                        // UseDefaultCredentials is set to false before Credentials is assigned so
                        // that the explicit account is the one used to log in.
                        SmtpServer.Port = 587;
                        SmtpServer.EnableSsl = true;
                        SmtpServer.UseDefaultCredentials = false;
                        SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;
                        SmtpServer.Host = "smtp.gmail.com";
                        SmtpServer.Credentials = new NetworkCredential("debug.sender@mail.example", "<SMTP_PASSWORD>");
                        // Send is synchronous. If it throws, control jumps to the catch and the
                        // delete below is skipped, so the log stays on disk and is sent again on
                        // the next call.
                        SmtpServer.Send(mail);
                        // Removing the log only after a successful send keeps each report from
                        // repeating earlier entries; the size check below then finds no file.
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt");
                    }
                }

                // This check runs whether or not mailing is enabled, so it limits the log's size
                // even when nothing is ever sent. The whole file is deleted rather than trimmed:
                // 1001 lines are all removed, while 1000 lines are kept.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt"))
                {
                    // Only the line count matters here, so the Encoding.Default used to read the
                    // file does not change the result.
                    string[] ilines = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt", Encoding.Default);
                    if (ilines.Count() > 1000)
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt"); 
                    }
                }
            }
            catch
            {
            }
            finally
            {
            }
        }

        #endregion metods

        /// <summary>
        /// Each read builds and returns a new list of 67 Book objects, so callers can sort or
        /// change it without touching anyone else's copy, at the cost of a new allocation every
        /// time. Index 0 is the placeholder and the books follow from index 1, so a book's index
        /// equals its order: Genesis is 1, Mateo is 40, Apocalipsis is 66.
        /// </summary>
        public static List<Book> Books
        {
            get
            {
                return new List<Book>()
                {
                    new Book()
                    {
                        // The placeholder is the only entry whose NameToShow is filled in, with
                        // the same text as NameToEval; every real book has an empty NameToShow.
                        NameToEval = "Seleccione",
                        NameToShow = "Seleccione"
                    },
                    new Book()
                    {
                        NameToEval = "Genesis",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Exodo",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Levitico",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Numeros",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Deuteronomio",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Josue",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Jueces",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Rut",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Samuel",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Samuel",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Reyes",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Reyes",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Cronicas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Cronicas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Esdras",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Nehemias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Ester",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Job",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Salmos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Proverbios",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Eclesiastes",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Cantares",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Isaias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Jeremias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Lamentaciones",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Ezequiel",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Daniel",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Oseas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Joel",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Amos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Abdias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Jonas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Miqueas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Nahum",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Habacuc",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Sofonias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Hageo",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Zacarias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Malaquias",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Mateo",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Marcos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Lucas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Juan",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Hechos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Romanos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Corintios",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Corintios",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Galatas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Efesios",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Filipenses",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Colosenses",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Tesalonicenses",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Tesalonicenses",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Timoteo",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Timoteo",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Tito",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Filemon",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Hebreos",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Santiago",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Pedro",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Pedro",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "1 Juan",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "2 Juan",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "3 Juan",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Judas",
                        NameToShow = ""
                    },
                    new Book()
                    {
                        NameToEval = "Apocalipsis",
                        NameToShow = ""
                    }
                };
            }
        }

        /// <summary>
        /// Plain pass-through with no checks; it keeps its default of 0.0 until some caller assigns
        /// it.
        /// </summary>
        public static double CurrentVersicleStepLength
        {
            get { return _currentversiclesteplength; }
            set { _currentversiclesteplength = value; }
        }

        /// <summary>
        /// Like the step length, this is stored exactly as assigned; nothing here compares the two
        /// or keeps them consistent with each other.
        /// </summary>
        public static double CurrentVersicleLengthLimit
        {
            get { return _currentversiclelengthlimit; }
            set { _currentversiclelengthlimit = value; }
        }
    }
}
