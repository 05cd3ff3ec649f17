namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Суммы транзакции
    /// </summary>
    public class AmountsData
    {
        /// <summary>
        /// Сумма
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Сумма чаевых
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Итоговая сумма
        /// </summary>
        public decimal TotalAmount { get; set; }
    }
}
