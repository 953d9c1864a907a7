/*
 * Game event carrying the currency type and amount spent, wrapped as one Currency.
 */
using Shop;

public class CurrencySpentEvent : GameEvent
{
    public readonly Currency currency;
    public CurrencySpentEvent(Currency.Type type, int value)
    {
        currency = new Currency(type, value);
    }
}
