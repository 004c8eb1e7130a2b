/*
 * Tests for Global against files in the test's base directory: the dated log lines, whether
 * SendDataAsync deletes the log when SendDebugData is false, and the shape of the shipped verse
 * file. The log tests share one file, so they depend on what each writes first.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Versiculos.Tests
{
    public class GlobalTests
    {
        // The same path that Global builds for the game's log.
        static readonly string LogPath = AppDomain.CurrentDomain.BaseDirectory + "\\log.txt";

        [Fact]
        public void LogAppendsADatedLineOnEachCall()
        {
            File.Delete(LogPath);

            Global.Log("Inicio del juego");
            Global.Log("EQUIPO 1 pasa su turno.");

            string[] lines = File.ReadAllLines(LogPath);
            // Each line is a date, then ": ", then the message. The text after the first ": " must
            // match each call in order.
            Assert.Equal(new[] { "Inicio del juego", "EQUIPO 1 pasa su turno." }, lines.Select(l => l.Substring(l.IndexOf(": ") + 2)));
            Assert.True(DateTime.TryParse(lines[0].Substring(0, lines[0].IndexOf(": ")), out _));
        }

        [Theory]
        [InlineData(1001, false)]
        [InlineData(1000, true)]
        public void SendDataWithoutDebugDataDeletesOnlyALongLog(int lineCount, bool kept)
        {
            Global.SendDebugData = false;
            File.WriteAllLines(LogPath, Enumerable.Repeat("linea", lineCount));

            new Global().SendDataAsync(null);

            Assert.Equal(kept, File.Exists(LogPath));
        }

        [Fact]
        public void ShippedVersesAreQuoteAndTextWithABookOfTheList()
        {
            foreach (string line in File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "versiculos.txt"))
            {
                // A line looks like "Book 3:16|text". It has exactly one pipe, and the quote ends
                // in chapter:verse.
                Assert.Matches(@"^[^|]+ \d+:\d+\|[^|]+$", line);
                string quote = line.Split('|')[0];
                // The book part is everything before the last space, so multi-word names work. It
                // must equal a lowercased NameToEval of any book after the first.
                Assert.Contains(Global.Books.Skip(1), b => b.NameToEval.ToLower() == quote.Substring(0, quote.LastIndexOf(' ')));
            }
        }
    }
}
