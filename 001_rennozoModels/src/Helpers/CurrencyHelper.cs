/*
 * Formats amounts held in hundredths as two-decimal strings, optionally prefixed with a currency
 * symbol, e.g. 1999 becomes 19.99.
 */
namespace rennozo.Models.Helpers;

public static class CurrencyHelper
{
    public static string Price(decimal price)
    {
        return (price / 100m).ToString("0.00");
    }
    public static string Symbol(string currency)
    {
        // Only exact lower-case "gbp" and "usd" match; any other value gets €.
        return currency == "gbp" ? "£" : (currency == "usd" ? "$" : "€");
    }
    public static string SymbolAndPrice(string currency, decimal price)
    {
        return Symbol(currency) + Price(price);
    }
}
