namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Ответ со списком транзакций
    /// </summary>
    public class StatusListResponseData
    {
        /// <summary>
        /// Транзакции
        /// </summary>
        public ResponseData[] Transactions { get; set; }

        /// <summary>
        /// Общий результат запроса
        /// </summary>
        public GeneralResponseData GeneralResponse { get; set; }
    }
}
