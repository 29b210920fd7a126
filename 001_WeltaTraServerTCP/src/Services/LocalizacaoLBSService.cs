/*
 * Binds the generic REST client to the "LocalizacoesLbs" entity for LocalizacaoLBSDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class LocalizacaoLBSService : RestService<LocalizacaoLBSDto>
    {
        public LocalizacaoLBSService() : base("LocalizacoesLbs")
        {
        }
    }
}
