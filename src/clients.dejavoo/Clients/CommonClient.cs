using Clients.Dejavoo.Extensions;
using Clients.Dejavoo.Interfaces;
using Clients.Dejavoo.Models;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;

namespace Clients.Dejavoo.Clients
{
    /// <summary>
    /// Клиент для работы с платежной системой
    /// </summary>
    public sealed class CommonClient : ICommonClient
    {
        /// <summary>
        /// Маршрут отправки запроса на получение состояния терминала
        /// </summary>
        private const string TerminalStatusRoute = "v2/Common/TerminalStatus";

        /// <summary>
        /// Логгер
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Конструктор
        /// </summary>
        public CommonClient(ILogger logger)
        {
            _logger = logger;
        }

        /// <inheritdoc/>
        public RestResponse<ResponseData> TerminalStatus(string server, string authKey, string tpn)
        {
            // A new client is created for each call and disposed on return. The synchronous
            // Execute has fully read the response by then.
            using var client = new RestClient(server);
            // Newtonsoft is used so that response fields map to the models the same way
            // JsonConvert maps them elsewhere.
            client.UseNewtonsoftJson();

            // The query parameter names carry the "request." prefix and must be sent exactly as
            // written.
            return client.Execute<ResponseData>(
                new RestRequest(TerminalStatusRoute)
                    .AddQueryParameter("request.tpn", tpn)
                    .AddQueryParameter("request.authkey", authKey),
                _logger);
        }
    }
}
