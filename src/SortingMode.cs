namespace DeckShelf
{
    /// <summary>
    /// Card list orders; the values index SavedDecks.sortmodes.
    /// </summary>
    public enum SortingMode
    {
        Rarity,
        Elixir,
        Name
    }
}
