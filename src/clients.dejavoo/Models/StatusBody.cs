namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Тело запроса статуса транзакции
    /// </summary>
    public class StatusBody
    {
        /// <summary>
        /// Тип оплаты
        /// </summary>
        public string PaymentType { get; set; }

        /// <summary>
        /// Идентификатор транзакции
        /// </summary>
        public string ReferenceId { get; set; }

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
