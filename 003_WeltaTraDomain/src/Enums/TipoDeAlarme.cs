namespace WeltaTra.Domain.Enums
{
    /// <summary>
    /// The device's alarm codes; 0 means no alarm.
    /// </summary>
    public enum TipoDeAlarme
    {
        SOS = 1,
        EntradaDeCercaVirtual = 2,
        SaidaDeCercaVirtual = 3,
        BotaoDeAtivacao = 6
    }
}
