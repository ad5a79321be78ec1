/*
 * Four card rarities, valued 0 to 3 in the order declared.
 */
namespace DeckShelf
{
    public enum CardRarity
    {
        Common,
        Rare,
        Epic,
        Legendary
    }
}
