/*
 * Handles the text messages sent by watches. It logs each one and picks a handler from the four
 * characters at positions 2 to 5. The handler parses its fields into DTOs, hands them to the
 * service classes (MonitoramentoService, LocalizacaoService, AlarmeService and others) and returns
 * a ReturnResult whose CommandResponse is the reply text. RealizarLogin looks the IMEI up through
 * PulseiraService and stores an endpoint-to-DataSmartWatch entry in the shared connection
 * dictionary. Every other handler reads that entry by ipPort, and several update its PulseiraDto
 * in place, so a login from the same endpoint has to come first. Codes with no handler are
 * returned as forwarded replies aimed at the entry's IpPortServer.
 */
using WeltaTra.Domain.Comandos;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.ServerTCP.Helpers;
using WeltaTra.ServerTCP.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Model
{
    public class CommandSmartWatch : ICommand
    {
        /// <summary>
        /// Keyed by the sender's ipPort. This is the dictionary instance the constructor receives,
        /// so entries written at login are visible to every other holder of that dictionary.
        /// </summary>
        readonly ConcurrentDictionary<string, DataSmartWatch> _connections;

        public CommandSmartWatch(ConcurrentDictionary<string, DataSmartWatch> connections)
        {
            _connections = connections;
        }

        /// <summary>
        /// Logging runs before dispatch, so a message is recorded even if its handler then throws.
        /// The message needs at least six characters for the code extraction below, or Substring
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public async Task<ReturnResult> Execute(string message, string ipPort)
        {
            await ReceberLog(message, ipPort);

            // Takes characters 2 to 5. For example, a message starting "IWAP00" yields "AP00",
            // which is then matched against the ComandosLeitura constants.
            var codigoComando = message.Substring(2, 4);

            switch (codigoComando)
            {
                case ComandosLeitura.Login:
                    return await RealizarLogin(message, ipPort);
                case ComandosLeitura.Localizacao:
                    return await CapturarLocalizacao(message, ipPort);
                case ComandosLeitura.MultiplasBases:
                    return await CapturarMultiplasBases(message, ipPort);
                case ComandosLeitura.BatimentosCardiacos:
                    return await CapturarBatimentoCardiaco(message, ipPort);
                case ComandosLeitura.MensagemDeAudio:
                    return await CapturarMensagemDeAudio(message, ipPort);
                case ComandosLeitura.Alarme:
                    return await CapturarAlarme(message, ipPort);
                case ComandosLeitura.FrequenciaCardiaca:
                    return await CapturarFrequenciaCardiaca(message, ipPort);
                case ComandosLeitura.FrequenciaCardiacaEPressaoSanguinea:
                    return await CapturarFrequenciaCardiacaEPressaoSanguinea(message, ipPort);
                case ComandosLeitura.FrequenciaCardiacaCompleta:
                    return await CapturarFrequenciaCardiacaCompleta(message, ipPort);
                case ComandosLeitura.Temperatura:
                    return await CapturarTemperatura(message, ipPort);
                default:
                    // Unknown codes are relayed only for a logged-in endpoint. The result points
                    // at the stored IpPortServer with RetornoBP set, so the caller forwards the
                    // text there and sends nothing back to the watch.
                    if (!_connections.ContainsKey(ipPort))
                        return new ReturnResult { Status = StatusComando.Erro, IpPort = ipPort, CommandResponse = "Erro: Smartwatch foi desconectado no meio de uma operação." };

                    var smartWatch = _connections[ipPort];

                    return new ReturnResult
                    {
                        RetornoBP = true,
                        Status = StatusComando.Sucesso,
                        IpPort = smartWatch.IpPortServer,
                        CommandResponse = $"{ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH}: {message}",
                    };
            }
        }

        /// <summary>
        /// Drops '#' and splits on commas, so fields 1 and 2 hold the two temperatures. Both must
        /// parse as invariant-culture decimals such as "36.5", or Convert throws before the
        /// acknowledgment is built.
        /// </summary>
        private async Task<ReturnResult> CapturarTemperatura(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;
            var mensagemCortada = message.Replace("#", "").Split(',');

            var bodyTemperatura = Convert.ToDecimal(mensagemCortada[1], CultureInfo.InvariantCulture);
            var ambienteTemperatura = Convert.ToDecimal(mensagemCortada[2], CultureInfo.InvariantCulture);

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseTemperatura
            };
        }

        /// <summary>
        /// Expects five values after the code field. For example, "X,72,120,80,98,5.4#" gives
        /// FrequenciaCardiaca 72, Sistolica 120, Diastolica 80, Saturacao 98 and AcucarNoSangue
        /// 5.4, where the invariant culture makes '.' the decimal point. With fewer fields the
        /// indexing throws IndexOutOfRangeException.
        /// </summary>
        private async Task<ReturnResult> CapturarFrequenciaCardiacaCompleta(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;
            var mensagemCortada = message.Replace("#", "").Split(',');
            var monitoramento = new MonitoramentoDto() {
                FrequenciaCardiaca = Convert.ToInt32(mensagemCortada[1]),
                Sistolica = Convert.ToInt32(mensagemCortada[2]),
                Diastolica = Convert.ToInt32(mensagemCortada[3]),
                Saturacao = Convert.ToInt32(mensagemCortada[4]),
                AcucarNoSangue = Convert.ToDecimal(mensagemCortada[5], CultureInfo.InvariantCulture),
                Pulseira = pulseira
            };

            var monitoramentoService = new MonitoramentoService();
            await monitoramentoService.Post(monitoramento);
            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseFrequenciaCardiacaCompleta
            };
        }

        /// <summary>
        /// Same layout as the complete variant but reads only the first three values:
        /// "X,72,120,80#" gives 72, 120 and 80, and the other MonitoramentoDto fields are left
        /// unset.
        /// </summary>
        private async Task<ReturnResult> CapturarFrequenciaCardiacaEPressaoSanguinea(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;
            var mensagemCortada = message.Replace("#", "").Split(',');
            var monitoramento = new MonitoramentoDto() {
                FrequenciaCardiaca = Convert.ToInt32(mensagemCortada[1]),
                Sistolica = Convert.ToInt32(mensagemCortada[2]),
                Diastolica = Convert.ToInt32(mensagemCortada[3]),
                Pulseira = pulseira
            };

            var monitoramentoService = new MonitoramentoService();
            await monitoramentoService.Post(monitoramento);
            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseFrequenciaCardiacaEPressaoSanguinea
            };
        }

        /// <summary>
        /// Reads only field 1 as the heart rate and posts it with the connection's bracelet; the
        /// bracelet itself is not changed here.
        /// </summary>
        private async Task<ReturnResult> CapturarFrequenciaCardiaca(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;
            var mensagemCortada = message.Replace("#", "").Split(',');
            var monitoramento = new MonitoramentoDto() {
                FrequenciaCardiaca = Convert.ToInt32(mensagemCortada[1]),
                Pulseira = pulseira
            };


            var monitoramentoService = new MonitoramentoService();
            await monitoramentoService.Post(monitoramento);
            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseFrequenciaCardiaca
            };
        }

        /// <summary>
        /// Reads the same fixed-offset block as CapturarLocalizacao, but from the first
        /// comma-separated field, and takes the alarm code from field 5. Device status, work mode
        /// and a GPS or cell-tower location are stored before the alarm, so the AlarmeDto can carry
        /// the LocalizacaoDto, which stays null without a GPS fix.
        /// </summary>
        private async Task<ReturnResult> CapturarAlarme(string message, string ipPort)
        {
            // Removing the character at offset 6 shifts everything after it left by one, so the
            // date that followed it lands at offset 6 and the fixed offsets below line up.
            if (message.Substring(6, 1) == "-")
            {
                //Horário com um digito quando era menor que 12 h
                message = message.Remove(6, 1);
            }

            var pulseira = _connections[ipPort].Pulseira;

            string[] mensagemCortada = message.Split(',');

            // The date is yyMMdd at offsets 6 to 11 and the time hhmmss at 39 to 44. For example,
            // the time "143000" adds 14 h 30 min to midnight of the parsed day. The device
            // timestamp is kept as sent.
            DateTime dataHoraAparelho = DateTime.ParseExact(mensagemCortada[0].Substring(6, 6), "yyMMdd", CultureInfo.InvariantCulture);
            TimeSpan timeSpan = TimeSpan.ParseExact(mensagemCortada[0].Substring(39, 6), "hhmmss", CultureInfo.InvariantCulture);
            dataHoraAparelho = dataHoraAparelho.Add(timeSpan);

            // Three-digit fields at offsets 51, 54 and 57 give GSM signal, satellite count and
            // battery. These writes change the in-memory PulseiraDto of the connection entry; this
            // handler does not call PulseiraService.Put.
            pulseira.SinalGsm = Convert.ToInt32(mensagemCortada[0].Substring(51, 3));
            pulseira.QuantidadeDeSatelite = Convert.ToInt32(mensagemCortada[0].Substring(54, 3));
            pulseira.Bateria = Convert.ToInt32(mensagemCortada[0].Substring(57, 3));

            var modoAlarme = message.Substring(61, 2);
            var modoTrabalho = message.Substring(63, 2);

            // Work mode "00" or "11" leaves the stored mode and interval alone. Any other value is
            // parsed into ModoDeTrabalho, and GetTime derives the new interval from that mode and
            // the current interval. A non-numeric pair makes Convert.ToInt32 throw.
            if (Convert.ToInt32(modoTrabalho) > 0 && Convert.ToInt32(modoTrabalho) != 11)
            {
                pulseira.ModoDeTrabalho = modoTrabalho.ParseEnum<ModoDeTrabalho>();
                pulseira.IntervaloDeMonitoramento = GetTimeModoDeTrabalho.GetTime(pulseira.ModoDeTrabalho, pulseira.IntervaloDeMonitoramento);
            }

            // Only 'A' at offset 12 counts as a GPS fix. Latitude, longitude, speed and angle are
            // then read from offsets 13, 23, 34 and 45, and latitude and longitude stay as raw
            // text.
            var gps = mensagemCortada[0].Substring(12, 1) == "A";

            LocalizacaoDto localizacao = null;
            if (gps)
            {
                localizacao = new LocalizacaoDto
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    DataAparelho = dataHoraAparelho,
                    Latitude = mensagemCortada[0].Substring(13, 10),
                    Longitude = mensagemCortada[0].Substring(23, 11),
                    Velocidade = Convert.ToDecimal(mensagemCortada[0].Substring(34, 5), CultureInfo.InvariantCulture),
                    Angulo = Convert.ToDecimal(mensagemCortada[0].Substring(45, 6), CultureInfo.InvariantCulture),
                    Pulseira = pulseira,
                };

                var localizacaoService = new LocalizacaoService();
                await localizacaoService.Post(localizacao);
            }
            else
            {
                // Without a fix, fields 1 to 4 of the comma split supply MCC, MNC, LAC and CID.
                var mensagemCortadaLBS = message.Split(',');
                var localizacaoLBS = new LocalizacaoLBSDto()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    DataAparelho = dataHoraAparelho,
                    Mcc = mensagemCortadaLBS[1],
                    Mnc = mensagemCortadaLBS[2],
                    Lac = mensagemCortadaLBS[3],
                    Cid = mensagemCortadaLBS[4],
                    Pulseira = pulseira
                };

                // The tower record is posted only if all four values parse to numbers above zero,
                // so a "0" in any of them skips it. Each value must be numeric or Convert throws.
                if (Convert.ToInt32(localizacaoLBS.Mcc) > 0 && Convert.ToInt32(localizacaoLBS.Mnc) > 0 && Convert.ToInt32(localizacaoLBS.Lac) > 0 && Convert.ToInt32(localizacaoLBS.Cid) > 0)
                {
                    var localizacaoService = new LocalizacaoLBSService();
                    await localizacaoService.Post(localizacaoLBS);
                }
            }

            // Only "01", "02", "03" and "06" map to a TipoDeAlarme. Any other code leaves the
            // value at 0, so no alarm is posted but the acknowledgment is still returned.
            var tipoAlarmeTxt = mensagemCortada[5];
            TipoDeAlarme tipoAlarme = 0;

            switch (tipoAlarmeTxt)
            {
                case "01":
                    tipoAlarme = TipoDeAlarme.SOS;
                    break;
                case "02":
                    tipoAlarme = TipoDeAlarme.EntradaDeCercaVirtual;
                    break;
                case "03":
                    tipoAlarme = TipoDeAlarme.SaidaDeCercaVirtual;
                    break;
                case "06":
                    tipoAlarme = TipoDeAlarme.BotaoDeAtivacao;
                    break;
            }

            if (tipoAlarme != 0)
            {
                // Localizacao is whatever the GPS branch built above, or null when the message had
                // no fix.
                var alarme = new AlarmeDto()
                {
                    TipoDeAlarme = tipoAlarme,
                    Pulseira = pulseira,
                    Localizacao = localizacao
                };

                var alarmeService = new AlarmeService();
                await alarmeService.Post(alarme);
            }


            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseAlarme
            };

        }

        /// <summary>
        /// Acknowledges without reading the message body.
        /// </summary>
        private async Task<ReturnResult> CapturarMensagemDeAudio(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseMensagemDeAudio
            };
        }

        /// <summary>
        /// Reads the heartbeat straight from the message: GSM at offset 7, satellites at 10 and
        /// battery at 13 (three digits each), and work mode at 19. Unlike the location and alarm
        /// handlers, it persists the updated bracelet through PulseiraService.Put.
        /// </summary>
        private async Task<ReturnResult> CapturarBatimentoCardiaco(string message, string ipPort)
        {
            var pulseira = _connections[ipPort].Pulseira;

            pulseira.SinalGsm = Convert.ToInt32(message.Substring(7, 3));
            pulseira.QuantidadeDeSatelite = Convert.ToInt32(message.Substring(10, 3));
            pulseira.Bateria = Convert.ToInt32(message.Substring(13, 3));

            var modoAlarme = message.Substring(17, 2);
            var modoTrabalho = message.Substring(19, 2);

            // Same rule as in the alarm handler: "00" and "11" keep the current mode and interval.
            if (Convert.ToInt32(modoTrabalho) > 0 && Convert.ToInt32(modoTrabalho) != 11)
            {
                pulseira.ModoDeTrabalho = modoTrabalho.ParseEnum<ModoDeTrabalho>();
                pulseira.IntervaloDeMonitoramento = GetTimeModoDeTrabalho.GetTime(pulseira.ModoDeTrabalho, pulseira.IntervaloDeMonitoramento);
            }

            var service = new PulseiraService();
            await service.Put(pulseira);

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseBatimentosCardiacos
            };
        }

        /// <summary>
        /// Field 3 is the tower count and fields 4 and 5 are the MCC and MNC shared by all towers.
        /// Each following field describes one tower as "lac|cid|signal".
        /// </summary>
        private async Task<ReturnResult> CapturarMultiplasBases(string message, string ipPort)
        {

            var mensagemCortada = message.Split(',');
            int quantidadeLocalizacaoLBS = Convert.ToInt32(mensagemCortada[3]);
            string Mcc = mensagemCortada[4];
            string Mnc = mensagemCortada[5];

            int maiorSinal = int.MinValue;
            string[] baseMaisForte = null;
            int i = 6;

            // Keeps the tower with the highest signal, and ties keep the earlier one because the
            // test is strict. For example, signals 40, 55, 55 select the second tower. A count of
            // 0 leaves baseMaisForte null, so the indexing after the loop throws
            // NullReferenceException.
            for (int j = 1; j <= quantidadeLocalizacaoLBS; j++)
            {
                // A tower field with fewer than three '|' parts makes the index 2 read throw.
                string[] dadosDaBase = mensagemCortada[i].Split('|');
                int strongestReceived = Convert.ToInt32(dadosDaBase[2]);
                if (strongestReceived > maiorSinal)
                {
                    maiorSinal = strongestReceived;
                    baseMaisForte = dadosDaBase;
                }
                i += 1;
            }

            var Lac = baseMaisForte[0];
            var Cid = baseMaisForte[1];
            var StrongestReceived = baseMaisForte[2];

            var pulseira = _connections[ipPort].Pulseira;
            // The chosen tower's signal is stored on the in-memory bracelet as SinalWifi; only
            // this one tower is posted.
            pulseira.SinalWifi = Convert.ToInt32(StrongestReceived);

            // Only the server receive time is recorded, because this message layout carries no
            // device timestamp.
            var localizacaoLBS = new LocalizacaoLBSDto()
            {
                Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                Mcc = Mcc,
                Mnc = Mnc,
                Lac = Lac,
                Cid = Cid,
                Pulseira = pulseira
            };

            var localizacaoService = new LocalizacaoLBSService();
            await localizacaoService.Post(localizacaoLBS);

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseMultiplasBases,
            };
        }

        /// <summary>
        /// Applies the same '-' removal and offset table as CapturarAlarme, but to the whole
        /// message. It then stores either a GPS fix or, when offset 12 is not 'A', fields 1 to 4 as
        /// a tower record, which here is posted without the above-zero check.
        /// </summary>
        private async Task<ReturnResult> CapturarLocalizacao(string message, string ipPort)
        {
            if (message.Substring(6, 1) == "-")
            {
                message = message.Remove(6, 1);
            }

            var pulseira = _connections[ipPort].Pulseira;

            pulseira.SinalGsm = Convert.ToInt32(message.Substring(51, 3));
            pulseira.QuantidadeDeSatelite = Convert.ToInt32(message.Substring(54, 3));
            pulseira.Bateria = Convert.ToInt32(message.Substring(57, 3));

            DateTime dataHoraAparelho = DateTime.ParseExact(message.Substring(6, 6), "yyMMdd", CultureInfo.InvariantCulture);
            TimeSpan timeSpan = TimeSpan.ParseExact(message.Substring(39, 6), "hhmmss", CultureInfo.InvariantCulture);
            dataHoraAparelho = dataHoraAparelho.Add(timeSpan);
            var modoAlarme = message.Substring(61, 2);
            var modoTrabalho = message.Substring(63, 2);

            if (Convert.ToInt32(modoTrabalho) > 0 && Convert.ToInt32(modoTrabalho) != 11)
            {
                pulseira.ModoDeTrabalho = modoTrabalho.ParseEnum<ModoDeTrabalho>();
                pulseira.IntervaloDeMonitoramento = GetTimeModoDeTrabalho.GetTime(pulseira.ModoDeTrabalho, pulseira.IntervaloDeMonitoramento);
            }

            var gps = message.Substring(12, 1) == "A";

            if (gps)
            {
                var localizacao = new LocalizacaoDto
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    DataAparelho = dataHoraAparelho,
                    Latitude = message.Substring(13, 10),
                    Longitude = message.Substring(23, 11),
                    Velocidade = Convert.ToDecimal(message.Substring(34, 5), CultureInfo.InvariantCulture),
                    Angulo = Convert.ToDecimal(message.Substring(45, 6), CultureInfo.InvariantCulture),
                    Pulseira = pulseira,
                };

                var localizacaoService = new LocalizacaoService();
                await localizacaoService.Post(localizacao);
            }
            else
            {
                var mensagemCortadaLBS = message.Split(',');
                var localizacaoLBS = new LocalizacaoLBSDto()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    DataAparelho = dataHoraAparelho,
                    Mcc = mensagemCortadaLBS[1],
                    Mnc = mensagemCortadaLBS[2],
                    Lac = mensagemCortadaLBS[3],
                    Cid = mensagemCortadaLBS[4],
                    Pulseira = pulseira
                };

                var localizacaoService = new LocalizacaoLBSService();
                await localizacaoService.Post(localizacaoLBS);
            }

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = pulseira.Imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseLocalizacao
            };
        }

        /// <summary>
        /// The IMEI is the 15 characters from offset 6. If PulseiraService.Post returns null, the
        /// IMEI is treated as unregistered and no connection entry is made.
        /// </summary>
        private async Task<ReturnResult> RealizarLogin(string message, string ipPort)
        {
            //Responde ao terminal o login,可通过取其中IMEI
            //进行与用户的关联。Reply to the terminal login, can get
            //IMEI by taking one of the associated user.
            string imei = message.Substring(6, 15);

            // Login BP00
            var pulseiraDto = new PulseiraDto
            {
                Imei = imei
            };

            var pulseiraService = new PulseiraService();
            var pulseira = await pulseiraService.Post(pulseiraDto);

            if (pulseira == null)
                return new ReturnResult { Status = StatusComando.Erro, Imei = imei, IpPort = ipPort, CommandResponse = "Pulseria não cadastra no Sistema" };

            var dataConnection = new DataSmartWatch(ipPort, pulseira);

            // An endpoint that logs in again simply has its entry replaced. A new endpoint first
            // removes the first entry found with the same IMEI, so a watch reconnecting from
            // another port is left with one entry.
            if (_connections.ContainsKey(ipPort))
                _connections[ipPort] = dataConnection;
            else
            {
                var smartWatchExisting = _connections.Values.Where(x => x.Pulseira.Imei == imei).FirstOrDefault();
                if (smartWatchExisting != null)
                    _connections.TryRemove(smartWatchExisting.IpPort, out _);

                _connections.TryAdd(ipPort, dataConnection);
            }

            return new ReturnResult
            {
                Status = StatusComando.Sucesso,
                Imei = imei,
                IpPort = ipPort,
                CommandResponse = MensagemHelper.ResponseLogin
            };
        }

        /// <summary>
        /// Messages containing "IWAP00" are logged even before a connection exists; their imei text
        /// is the whole message minus that marker and '#'. Any other message from an endpoint
        /// without an entry is not logged.
        /// </summary>
        private async Task ReceberLog(string mensagem, string ipPort)
        {
            string log;
            if (mensagem.Contains("IWAP00"))
            {
                log = $"imei :{mensagem.Replace("IWAP00", "").Replace("#", "")} - mensagem : {mensagem}";
            }
            else
            {
                if (!_connections.ContainsKey(ipPort))
                    return;

                var imeiAux = _connections[ipPort].Pulseira.Imei;
                log = $"imei :{imeiAux} - mensagem : {mensagem}";
            }

            var serverLogService = new ServerLogService();

            var serverLog = new ServerLogDto
            {
                TextoLog = log,
                DataHora = DateTime.Now
            };

            await serverLogService.Post(serverLog);
        }

        /// <summary>
        /// Posts a fixed log entry through ServerLogService; any exception from the post propagates
        /// to the caller.
        /// </summary>
        public async Task TestConnectionAPI()
        {
            var serverLogService = new ServerLogService();
            var serverLog = new ServerLogDto
            {
                TextoLog = "Teste Conexão API",
                DataHora = DateTime.Now
            };
            await serverLogService.Post(serverLog);

        }
    }
}
