using RestSharp;
using Serilog;

namespace Clients.Dejavoo.Extensions
{
    /// <summary>
    /// Расширения клиента для выполнения запросов
    /// </summary>
    public static class RestClientExtensions
    {
        /// <summary>
        /// Выполнить запрос и записать в лог маршрут, код ответа и полученное содержимое
        /// </summary>
        /// <typeparam name="T">Тип данных ответа</typeparam>
        /// <param name="client">Клиент</param>
        /// <param name="request">Запрос</param>
        /// <param name="logger">Логгер</param>
        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            // Execute does not throw on transport or deserialization failures. They end up in
            // ErrorException, which callers must check before using Data.
            var response = client.Execute<T>(request);

            if (response.ErrorException != null)
                logger.Error(response.ErrorException, "[Dejavoo] {Route} {Error}", request.Resource, response.ErrorMessage);

            // This line is logged on every call, including after an error. Content and StatusCode
            // can then be empty.
            logger.Information("[Dejavoo] {Route} {StatusCode}: {Content}", request.Resource, response.StatusCode, response.Content);

            return response;
        }
    }
}
