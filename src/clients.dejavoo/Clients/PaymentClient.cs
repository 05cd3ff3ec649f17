using Clients.Dejavoo.Extensions;
using Clients.Dejavoo.Interfaces;
using Clients.Dejavoo.Models;
using Clients.Dejavoo.Models.Configs;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;
using System;
using System.Net;

namespace Clients.Dejavoo.Clients
{
    /// <summary>
    /// Клиент для работы с платежной системой (v2)
    /// </summary>
    public sealed class PaymentClient : IPaymentClient
    {
        /// <summary>
        /// Маршрут отправки запроса на оплату картой без обнуления внутреннего реестра в DvTech
        /// </summary>
        private const string AuthRoute = "v2/Payment/Auth";

        /// <summary>
        /// Маршрут отправки запроса на изменение чаевых, сумма списания может быть увеличена или уменьшена, агрегатор тоже может изменить чаевые в процессе (?)
        /// </summary>
        private const string TipAdjustRoute = "v2/Payment/TipAdjust";

        /// <summary>
        /// Маршрут отправки запроса на возврат платежа
        /// </summary>
        private const string ReturnRoute = "v2/Payment/Return";

        /// <summary>
        /// Маршрут отправки запроса на отмену платежа
        /// </summary>
        private const string VoidRoute = "v2/Payment/Void";

        /// <summary>
        /// Маршрут отправки запроса на покупку
        /// </summary>
        private const string SaleRoute = "v2/Payment/Sale";

        /// <summary>
        /// Маршрут отправки запроса на получение списка транзакций с указанного по указанный номер
        /// </summary>
        private const string StatusListRoute = "v2/Payment/StatusList";

        /// <summary>
        /// Маршрут отправки запроса на проверку статуса транзакции и её результата
        /// </summary>
        private const string StatusRoute = "v2/Payment/Status";

        /// <summary>
        /// Маршрут отправки запроса на обнуление внутреннего реестра в DvTech
        /// </summary>
        private const string SettleRoute = "v2/Payment/Settle";

        /// <summary>
        /// Логгер
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Конфигурация
        /// </summary>
        private readonly DejavooClientConfig _config;

        /// <summary>
        /// Экземпляр клиента для выполнения запросов
        /// </summary>
        private readonly RestClient _client;

        /// <summary>
        /// Конструктор
        /// </summary>
        public PaymentClient(DejavooClientConfig config, ILogger logger)
        {
            _config = config;
            _logger = logger;

            // Disabling Nagle sends small request packets at once instead of holding them until
            // earlier data is acknowledged. This is a process-wide static setting, so it also
            // affects every other ServicePointManager-based connection in the process. It is
            // reapplied each time a PaymentClient is constructed.
            ServicePointManager.UseNagleAlgorithm = false;

            // Every route is a relative path such as "v2/Payment/Sale", resolved against the
            // configured Server address. Each request sets its own timeout of 7 minutes (420000
            // ms), and every call is a blocking POST with a JSON body.
            _client = new(_config.Server);
            // AddJsonBody serializes the body with Newtonsoft.Json, and Execute<T> deserializes
            // responses with it. Newtonsoft attributes on the models therefore control the wire
            // format.
            _client.UseNewtonsoftJson();
        }

        /// <inheritdoc/>
        public RestResponse<SettleResponseData> Settle(SettleBody body) =>
            _client.Execute<SettleResponseData>(
                new RestRequest(SettleRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    
        /// <inheritdoc/>
        public RestResponse<ResponseData> Auth(DejavooBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(AuthRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    
        /// <inheritdoc/>
        public RestResponse<ResponseData> TipAdjust(DejavooBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(TipAdjustRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    
        /// <inheritdoc/>
        public RestResponse<ResponseData> Return(DejavooBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(ReturnRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    
        /// <inheritdoc/>
        public RestResponse<ResponseData> Void(DejavooBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(VoidRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    
        /// <inheritdoc/>
        public RestResponse<ResponseData> Sale(DejavooBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(SaleRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);

        /// <inheritdoc/>
        public RestResponse<StatusListResponseData> GetStatusList(StatusListBody body) =>
            _client.Execute<StatusListResponseData>(
                new RestRequest(StatusListRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);

        /// <inheritdoc/>
        public RestResponse<ResponseData> GetStatus(StatusBody body) =>
            _client.Execute<ResponseData>(
                new RestRequest(StatusRoute, Method.Post) { Timeout = (int)TimeSpan.FromMinutes(7).TotalMilliseconds }
                    .AddJsonBody(body)
                    .AddHeader("Content-Type", "application/json"),
                _logger);
    }
}
