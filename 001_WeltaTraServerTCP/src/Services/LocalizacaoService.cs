/*
 * Binds the generic REST client to the "Localizacoes" entity for LocalizacaoDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class LocalizacaoService : RestService<LocalizacaoDto>
    {
        public LocalizacaoService() : base("Localizacoes")
        {
        }
    }
}
