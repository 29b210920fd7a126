/*
 * Binds the generic REST client to the "Pulseiras" entity for PulseiraDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class PulseiraService : RestService<PulseiraDto>
    {
        public PulseiraService() : base("Pulseiras")
        {
        }
    }
}
