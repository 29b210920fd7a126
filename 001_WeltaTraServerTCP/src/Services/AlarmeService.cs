/*
 * Binds the generic REST client to the "Alarmes" entity for AlarmeDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class AlarmeService : RestService<AlarmeDto>
    {
        public AlarmeService() : base("Alarmes")
        {
        }
    }
}
