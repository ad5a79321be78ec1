using Xamarin.Forms;

namespace DeckShelf
{
    public class App : Application
    {
        /// <summary>
        /// Screen height in density-independent units, set by the platform start.
        /// </summary>
        public static int ScreenHeight;

        public App()
        {
            MainPage = new MainPage();
        }
    }
}
