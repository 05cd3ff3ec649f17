namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Общий результат запроса
    /// </summary>
    public class GeneralResponseData
    {
        /// <summary>
        /// Код результата: "0" успех, "1" ошибка на терминале, "2" ошибка на прокси SPIn
        /// </summary>
        public string ResultCode { get; set; }

        /// <summary>
        /// Код состояния
        /// </summary>
        public string StatusCode { get; set; }

        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Подробное сообщение
        /// </summary>
        public string DetailedMessage { get; set; }
    }
}
