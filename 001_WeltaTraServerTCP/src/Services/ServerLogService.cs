/*
 * Binds the generic REST client to the "ServerLogs" entity for ServerLogDto.
 */
using WeltaTra.Domain.Dto;

namespace WeltaTra.ServerTCP.Services
{
    internal class ServerLogService : RestService<ServerLogDto>
    {
        public ServerLogService() : base("ServerLogs")
        {
        }
    }
}
