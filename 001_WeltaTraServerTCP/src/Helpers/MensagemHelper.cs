/*
 * Builds the reply strings sent back for each read command: "IW" plus the matching
 * RespostasDasLeituras code, ending in "#".
 */
using System;

namespace WeltaTra.ServerTCP.Helpers
{
    public static class MensagemHelper
    {
        /// <summary>
        /// Recomputed on every access, so each login reply carries the current UTC time as 14
        /// digits, year first, before ",-3#".
        /// </summary>
        public static string ResponseLogin => "IWBP00" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ",-3#";

        public static string ResponseLocalizacao => "IWBP01#";

        public static string ResponseMultiplasBases => "IWBP02#";

        public static string ResponseBatimentosCardiacos => "IWBP03#";

        public static string ResponseMensagemDeAudio => "IWBP07#";

        public static string ResponseAlarme => "IWBP10#";

        public static string ResponseFrequenciaCardiaca => "IWBP49#";

        public static string ResponseFrequenciaCardiacaEPressaoSanguinea => "IWBPHT#";

        public static string ResponseFrequenciaCardiacaCompleta => "IWBPHP#";

        public static string ResponseTemperatura => "IWBP50#";
    }
}
