using System;

namespace PrideTra
{
    public static class YearCircle
    {
        /// <summary>
        /// The month of today's date.
        /// </summary>
        public static YearCircleMonth GetCurrentMonth()
        {
            return (YearCircleMonth)(DateTime.Now.Month - 1);
        }
    }
}
