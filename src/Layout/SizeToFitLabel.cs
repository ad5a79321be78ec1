/*
 * Declares an empty Label subclass that adds no members or behavior.
 */
using Xamarin.Forms;

namespace DeckShelf.Layout
{
    public class SizeToFitLabel : Label
    {
        public SizeToFitLabel()
        {
            
        }
    }
}
