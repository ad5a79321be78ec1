namespace DeckShelf.Extensions
{
    /// <summary>
    /// ShareURL builds a web link to the deck; GameURL a link that opens the game directly.
    /// </summary>
    internal enum UrlType
    {
        ShareURL,
        GameURL
    }
}
