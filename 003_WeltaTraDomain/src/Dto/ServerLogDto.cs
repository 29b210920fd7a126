/*
 * A line of the server's log posted to the API, with its time.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class ServerLogDto
    {
        public string TextoLog { get; set; }
        public DateTime DataHora { get; set; }
    }
}
