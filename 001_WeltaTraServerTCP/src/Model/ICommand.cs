/*
 * Execute takes a message and an ipPort string and returns a ReturnResult asynchronously.
 */
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Model
{
    public interface ICommand
    {
        Task<ReturnResult> Execute(string message, string ipPort);

        Task TestConnectionAPI();
    }
}
