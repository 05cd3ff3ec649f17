namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Итог обнуления реестра по типу оплаты
    /// </summary>
    public class SettleDetailData
    {
        /// <summary>
        /// Тип оплаты
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// Состояние на стороне банка
        /// </summary>
        public string HostStatus { get; set; }

        /// <summary>
        /// Подробное сообщение
        /// </summary>
        public string DetailedMessage { get; set; }
    }
}
