namespace DeckShelf.Services
{
    /// <summary>
    /// Battle types in the order of the popular page's picker items.
    /// </summary>
    public enum DeckType
    {
        All,
        Grand_Challenge,
        Ladder,
        Top_Ladder,
        TvT,
        Grand_Challenge_WR,
        Ladder_WR
    }
}
