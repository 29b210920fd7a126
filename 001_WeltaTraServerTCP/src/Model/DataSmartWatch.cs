/*
 * Pairs a connected watch's endpoint with its bracelet record; IpPortServer names where forwarded
 * replies for this watch are sent.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Model
{
    public class DataSmartWatch
    {
        public string IpPort { get; private set; }
        public PulseiraDto Pulseira { get; private set; }
        public string IpPortServer { get; set; }

        public DataSmartWatch(string ipPort, PulseiraDto pulseira)
        {
            IpPort = ipPort;
            Pulseira = pulseira;
        }
    }
}
