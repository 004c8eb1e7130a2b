/*
 * One verse entry: its reference quote, its text and an id assigned by the editor.
 */
using System;

namespace Versiculos
{
    public class Verse
    {
        public int id { get; set; }
        public String Quote { get; set; }
        public String Text { get; set; }
    }
}
