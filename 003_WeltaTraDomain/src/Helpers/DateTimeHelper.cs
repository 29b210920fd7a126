using System;

namespace WeltaTra.Domain.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The same moment in Brasília time, UTC-3, the offset that the login reply sends.
        /// </summary>
        public static DateTime HorarioDeBrasilia(DateTime data)
        {
            return DateTime.SpecifyKind(data.ToUniversalTime().AddHours(-3), DateTimeKind.Unspecified);
        }
    }
}
