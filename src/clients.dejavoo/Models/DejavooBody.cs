namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Тело запроса на оплату, чаевые, возврат или отмену
    /// </summary>
    public class DejavooBody
    {
        /// <summary>
        /// Сумма
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Сумма чаевых
        /// </summary>
        public decimal? TipAmount { get; set; }

        /// <summary>
        /// Тип оплаты (Credit, Debit, ...)
        /// </summary>
        public string PaymentType { get; set; }

        /// <summary>
        /// Идентификатор транзакции, уникальный в пределах реестра
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Номер счета
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Номер терминала
        /// </summary>
        public string Tpn { get; set; }

        /// <summary>
        /// Ключ авторизации
        /// </summary>
        public string Authkey { get; set; }
    }
}
