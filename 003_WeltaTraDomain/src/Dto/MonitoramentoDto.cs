/*
 * A health reading posted to the API; any field that is not set stays 0, as in a heart-rate-only
 * message.
 */
namespace WeltaTra.Domain.Dto
{
    public class MonitoramentoDto
    {
        public int FrequenciaCardiaca { get; set; }
        public int Sistolica { get; set; }
        public int Diastolica { get; set; }
        public int Saturacao { get; set; }
        public decimal AcucarNoSangue { get; set; }
        public PulseiraDto Pulseira { get; set; }
    }
}
