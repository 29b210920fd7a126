/*
 * Sucesso and Erro start at 1, so a default zero matches neither.
 */
namespace WeltaTra.ServerTCP.Model
{
    public enum StatusComando
    {
        Sucesso = 1,
        Erro = 2
    }
}
