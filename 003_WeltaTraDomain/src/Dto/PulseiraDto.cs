/*
 * The watch's state as put to the API: signal, satellites, battery, work mode and the monitoring
 * interval of that mode, e.g. mode 2 gives 60 minutes.
 */
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Dto
{
    public class PulseiraDto
    {
        public string Imei { get; set; }
        public int SinalGsm { get; set; }
        public int QuantidadeDeSatelite { get; set; }
        public int Bateria { get; set; }
        public int SinalWifi { get; set; }
        public ModoDeTrabalho ModoDeTrabalho { get; set; }
        /// <summary>
        /// Minutes between readings.
        /// </summary>
        public int IntervaloDeMonitoramento { get; set; }
    }
}
