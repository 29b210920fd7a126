/*
 * A GPS fix posted to the API. Latitude and longitude stay as the watch's text, e.g. "2232.9806N",
 * beside the watch's own time.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class LocalizacaoDto
    {
        public DateTime Data { get; set; }
        public DateTime DataAparelho { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public decimal Velocidade { get; set; }
        public decimal Angulo { get; set; }
        public PulseiraDto Pulseira { get; set; }
    }
}
