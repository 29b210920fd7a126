/*
 * Lists reply codes as constants, each a ComandosLeitura code with its leading "A" dropped, so
 * "AP01" becomes "BP01", plus one extra JournalNo value.
 */
namespace WeltaTra.ServerTCP.Helpers
{
    public static class RespostasDasLeituras
    {
        public const string Login = "BP00";
        public const string Localizacao = "BP01";
        public const string MultiplasBases = "BP02";
        public const string BatimentosCardiacos = "BP03";
        public const string MensagemDeAudio = "BP07";
        public const string Alarme = "BP10";
        public const string FrequenciaCardiaca = "BP49";
        public const string FrequenciaCardiacaEPressaoSanguinea = "BPHT";
        public const string FrequenciaCardiacaCompleta = "BPHP";
        public const string Temperatura = "BP50";
        public const string Desconhecido = "BPTM";
        /// <summary>
        /// Unlike the others, this value has no "BP" prefix.
        /// </summary>
        public const string JournalNo = "080835";
    }
}
