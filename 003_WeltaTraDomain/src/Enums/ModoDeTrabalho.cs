namespace WeltaTra.Domain.Enums
{
    /// <summary>
    /// The device's work-mode codes, e.g. "02" in the AP01, AP03 and AP10 messages.
    /// </summary>
    public enum ModoDeTrabalho
    {
        Normal = 1,
        EconomiaDeEnergia = 2,
        Emergencia = 3
    }
}
