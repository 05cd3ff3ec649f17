namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Ответ платежной системы по транзакции
    /// </summary>
    public class ResponseData
    {
        /// <summary>
        /// Тип оплаты
        /// </summary>
        public string PaymentType { get; set; }

        /// <summary>
        /// Тип транзакции
        /// </summary>
        public string TransactionType { get; set; }

        /// <summary>
        /// Суммы
        /// </summary>
        public AmountsData Amounts { get; set; }

        /// <summary>
        /// Код авторизации
        /// </summary>
        public string AuthCode { get; set; }

        /// <summary>
        /// Идентификатор транзакции
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Номер счета
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Номер транзакции в реестре
        /// </summary>
        public string TransactionNumber { get; set; }

        /// <summary>
        /// Транзакция отменена
        /// </summary>
        public bool Voided { get; set; }

        /// <summary>
        /// Состояние терминала: Online, Offline или NotFound
        /// </summary>
        public string TerminalStatus { get; set; }

        /// <summary>
        /// Общий результат запроса
        /// </summary>
        public GeneralResponseData GeneralResponse { get; set; }
    }
}
