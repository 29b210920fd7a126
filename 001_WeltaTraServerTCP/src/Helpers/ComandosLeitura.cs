/*
 * Holds the command codes read from incoming messages as string constants, each "AP" followed by
 * two characters; RespostasDasLeituras repeats the same suffixes after "BP".
 */
namespace WeltaTra.ServerTCP.Helpers
{
    public static class ComandosLeitura
    {
        public const string Login = "AP00";
        public const string Localizacao = "AP01";
        public const string MultiplasBases = "AP02";
        public const string BatimentosCardiacos = "AP03";
        public const string MensagemDeAudio = "AP07";
        public const string Alarme = "AP10";
        public const string FrequenciaCardiaca = "AP49";
        public const string FrequenciaCardiacaEPressaoSanguinea = "APHT";
        public const string FrequenciaCardiacaCompleta = "APHP";
        public const string Temperatura = "AP50";
        /// <summary>
        /// MensagemHelper builds no reply for this code.
        /// </summary>
        public const string Desconhecido = "APTM";
    }
}
