/*
 * Binds the generic REST client to the "Monitoramentos" entity for MonitoramentoDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class MonitoramentoService : RestService<MonitoramentoDto>
    {
        public MonitoramentoService() : base("Monitoramentos")
        {
        }
    }
}
