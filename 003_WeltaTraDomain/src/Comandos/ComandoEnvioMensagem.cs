namespace WeltaTra.Domain.Comandos
{
    public static class ComandoEnvioMensagem
    {
        /// <summary>
        /// Put before a watch's answer that is relayed to the console client that commanded it.
        /// </summary>
        public const string MSG_RETORNO_SMARTWATCH = "Retorno do SmartWatch";
    }
}
