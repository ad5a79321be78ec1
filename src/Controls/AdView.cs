/*
 * Declares an empty Xamarin.Forms view type that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace DeckShelf.Controls
{
    public class AdView : View
    {
        public AdView()
        {
            
        }
    }
}
