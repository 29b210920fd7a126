/*
 * A cell-tower position, posted when the watch has no GPS fix: MCC, MNC, LAC and cell id, kept as
 * text.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class LocalizacaoLBSDto
    {
        public DateTime Data { get; set; }
        public DateTime DataAparelho { get; set; }
        public string Mcc { get; set; }
        public string Mnc { get; set; }
        public string Lac { get; set; }
        public string Cid { get; set; }
        public PulseiraDto Pulseira { get; set; }
    }
}
