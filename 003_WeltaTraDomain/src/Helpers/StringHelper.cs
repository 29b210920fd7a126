using System;
using System.Text;

namespace WeltaTra.Domain.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// ASCII, as the server and the client decode what they receive.
        /// </summary>
        public static byte[] GetBytes(this string texto)
        {
            return Encoding.ASCII.GetBytes(texto);
        }

        /// <summary>
        /// Takes a member's name or its number, e.g. "02" gives the member with value 2.
        /// </summary>
        public static T ParseEnum<T>(this string texto)
        {
            return (T)Enum.Parse(typeof(T), texto);
        }
    }
}
