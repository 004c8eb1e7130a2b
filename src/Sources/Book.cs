/*
 * Holds two names for a book; the verse editor lists and matches books by NameToEval.
 */
namespace Versiculos
{
    public class Book
    {
        public string NameToShow { get; set; }

        public string NameToEval { get; set; }
    }
}
