/*
 * Outcome of one handled message: status, IMEI, target endpoint, reply text, and whether the reply
 * is forwarded.
 */
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;

namespace WeltaTra.ServerTCP.Model
{
    public class ReturnResult
    {
        public StatusComando Status { get; set; }
        public string Imei { get; set; }
        public string IpPort { get; internal set; }
        public string CommandResponse { get; set; }
        public bool RetornoBP { get; internal set; }
    }
}
