/*
 * Edits the verse list stored in versiculos.txt, one "quote|text" line per verse. On load the
 * lines become Verse objects with sequential ids, bound to the grid. Double-clicking a row splits
 * its quote into book, chapter and verse fields and records the row's id in currentVerse. Save
 * then replaces that entry or appends a new one, and the Delete key removes the selected entry.
 * All of these edits change only the in-memory list until Accept writes the whole list back to the
 * file and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;

namespace Versiculos
{
    /// <summary>
    /// Interaction logic for VersiclesAdmin.xaml
    /// </summary>
    public partial class VersiclesAdmin : Window
    {
        public VersiclesAdmin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The same list instance stays bound to the grid, and the editing handlers modify it in
        /// place.
        /// </summary>
        List<Verse> Versicles = new List<Verse>();
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            loadVersicles();
                                                            
            cbxLibro.DisplayMemberPath = "NameToEval";
            cbxLibro.SelectedValuePath = "NameToEval";
            // Index 0 is expected to be the placeholder book, whose NameToEval "Seleccione"
            // btnSave_Click treats as no selection.
            cbxLibro.ItemsSource = Global.Books;
            cbxLibro.SelectedIndex = 0;
        }

        private void BtnAceptar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            StreamWriter sw = null;
            try
            {
                // Rewrites the whole file with the quote lowercased. For example, "Juan 3:16" is
                // stored as "juan 3:16|" followed by the text.
                sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\versiculos.txt", false, Encoding.UTF8);

                foreach (var item in DtgVersicles.ItemsSource as List<Verse>)
                {
                    sw.WriteLine(item.Quote.ToLower() + "|" + item.Text);
                }
                sw.Flush();

                // The window closes with true on success, and also closes, with false, when
                // writing throws.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
                DialogResult = false;
            }
            finally
            {
                if (sw != null)
                    sw.Dispose();
            }
        }

        /// <summary>
        /// Ids count from 0 over the lines that parse. A line without '|' throws at index 1 and is
        /// skipped without using up an id, so "a|x", "bad", "c|y" give ids 0 and 1. Text after a
        /// second '|' is dropped.
        /// </summary>
        private void loadVersicles()
        {
            try
            {
                string[] vers = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\versiculos.txt", Encoding.Default);
                Versicles.Clear();
                int i = 0;
                foreach (var item in vers)
                {
                    try
                    {
                        Verse v = new Verse();
                        v.id = i;
                        string q = item.Split('|')[0];
                        string t = item.Split('|')[1];
                        v.Quote = q;
                        v.Text = t;
                        Versicles.Add(v);
                        i++;
                    }
                    catch 
                    {
                    }
                    
                }

                DtgVersicles.ItemsSource = Versicles;
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
                // The grid is bound even when the file cannot be read, so new verses can still be
                // added and saved.
                DtgVersicles.ItemsSource = Versicles;
            }
        }

        /// <summary>
        /// If the quote starts with a digit, the book name is the first two words: "1 Juan 4:8"
        /// gives book "1 Juan", chapter 4, verse 8. Otherwise "Juan 3:16" gives "Juan", 3, 16. A
        /// malformed quote throws and is logged. A book with no case-insensitive match leaves the
        /// form unchanged.
        /// </summary>
        private void Row_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                Verse selectedverse = DtgVersicles.SelectedItem as Verse;
                var bookname = selectedverse.Quote.Split(' ')[0];
                int q = 0;
                
                string chapter = "";
                string verse = "";
                string text = "";

                if (int.TryParse(bookname[0].ToString(), out q))//si el libro es uno como 1 Libro, 2 Libro, 3 libro
                {
                    bookname = selectedverse.Quote.Split(' ')[0] + " " + selectedverse.Quote.Split(' ')[1];
                    chapter = selectedverse.Quote.Split(' ')[2].Split(':')[0];
                    verse = selectedverse.Quote.Split(' ')[2].Split(':')[1];
                    text = selectedverse.Text;
                }
                else
                {
                    chapter = selectedverse.Quote.Split(' ')[1].Split(':')[0];
                    verse = selectedverse.Quote.Split(' ')[1].Split(':')[1];
                    text = selectedverse.Text;
                }

                if (Global.Books.Any(b => b.NameToEval.ToUpper() == bookname.ToUpper()))
                {
                    var librotext = (cbxLibro.ItemsSource as List<Book>).Where(b => b.NameToEval.ToUpper() == bookname.ToUpper()).First();
                    cbxLibro.SelectedItem = librotext;
                    txtChapter.Text = chapter;

                    txtVerse.Text = verse;
                    txtText.Text = selectedverse.Text;

                    // Remembering the id makes the next Save replace this entry instead of
                    // appending.
                    currentVerse = selectedverse.id;
                }
            }
            catch (Exception ex)
            {
                Global.Log(ex.ToString());
            }
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            cbxLibro.SelectedIndex = 0;
            txtChapter.Text = txtVerse.Text = txtText.Text = "";
            // Clearing currentVerse makes the next Save append a new verse.
            currentVerse = null;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
           
        }

        int? currentVerse = null;

        /// <summary>
        /// Builds the quote as "Book chapter:verse". When editing, the entry is removed and
        /// reinserted at the same index so it keeps its row. ItemsSource is set to null and back
        /// because a List&lt;T&gt; sends no change notifications, and without the rebind the grid
        /// would not show the change.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (cbxLibro.SelectedItem != null)
            {
                if ((cbxLibro.SelectedItem as Book).NameToEval != "Seleccione")
                {
                    if (currentVerse != null)
                    {
                        List<Verse> versiles = DtgVersicles.ItemsSource as List<Verse>;
                        var v = versiles.Where(b => b.id == currentVerse.Value).First();
                        int index = versiles.IndexOf(v);
                        versiles.RemoveAt(index);

                        v.Text = txtText.Text;
                        v.Quote = (cbxLibro.SelectedItem as Book).NameToEval + " " + txtChapter.Text + ":" + txtVerse.Text;

                        versiles.Insert(index, v);

                        DtgVersicles.ItemsSource = null;
                        DtgVersicles.ItemsSource = versiles;
                        currentVerse = v.id;
                        Global.Log("Edita versiculo: " + v.Quote);
                    }
                    else
                    {
                        List<Verse> versiles = DtgVersicles.ItemsSource as List<Verse>;
                        Verse v = new Verse();
                        int index = versiles.Count;
                        // New ids are one above the current maximum, so ids 0, 1, 4 give 5 and an
                        // empty list gives 0. The entry is appended at the end.
                        v.id = versiles.Count == 0 ? 0 : versiles.Max(b => b.id) + 1;
                        v.Text = txtText.Text;
                        v.Quote = (cbxLibro.SelectedItem as Book).NameToEval + " " + txtChapter.Text + ":" + txtVerse.Text;

                        versiles.Insert(index, v);

                        DtgVersicles.ItemsSource = null;
                        DtgVersicles.ItemsSource = versiles;
                        // After a create, further saves edit the new verse rather than adding
                        // duplicates.
                        currentVerse = v.id;
                        Global.Log("Crea versiculo: " + v.Quote);
                    }
                }
            }
        }



        /// <summary>
        /// Delete removes the selected verse from the in-memory list and rebinds the grid. If that
        /// verse was being edited, currentVerse is cleared so a later Save appends instead of
        /// looking up a removed id.
        /// </summary>
        private void DtgVersicles_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (DtgVersicles.SelectedItem != null)
                {
                    List<Verse> versiles = DtgVersicles.ItemsSource as List<Verse>;
                    Verse v = DtgVersicles.SelectedItem as Verse;
                    versiles.Remove(v);

                    DtgVersicles.ItemsSource = null;
                    DtgVersicles.ItemsSource = versiles;
                    if (currentVerse == v.id)
                        currentVerse = null;
                    Global.Log("Elimina versiculo: " + v.Quote);
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
