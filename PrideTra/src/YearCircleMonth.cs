/*
 * Lists the twelve months in calendar order, January as 0 through December as 11.
 */
namespace PrideTra
{
    public enum YearCircleMonth
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
