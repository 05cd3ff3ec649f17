namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Тело запроса списка транзакций
    /// </summary>
    public class StatusListBody
    {
        /// <summary>
        /// Тип оплаты
        /// </summary>
        public string PaymentType { get; set; }

        /// <summary>
        /// Номер транзакции, с которого начинается список
        /// </summary>
        public int TransactionFromIndex { get; set; }

        /// <summary>
        /// Номер транзакции, которым заканчивается список
        /// </summary>
        public int TransactionToIndex { get; set; }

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
