/*
 * Decimal extension that drops trailing fractional zeros without changing the value.
 */
namespace CalvoRo.Helpers;

public static class FormatHelper
{
    public static decimal Normalize(this decimal value)
    {
        // Dividing by one keeps the value but produces the smallest scale that holds it, so 1.500m
        // becomes 1.5m.
        return value / 1.000000000000000000000000000000000m;
    }
}
