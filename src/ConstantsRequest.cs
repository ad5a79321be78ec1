/*
 * Wraps the cards array that GetCards deserializes from the response.
 */
using System.Collections.Generic;

namespace DeckShelf
{
    class ConstantsRequest
    {
        public List<Card> cards;

        public ConstantsRequest()
        {

        }
    }
}
