namespace DeckShelf.Resources
{
    /// <summary>
    /// A platform locale.
    /// </summary>
    interface ILocale
    {
    }
}
