namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Оплата, оставленная терминалом в облаке
    /// </summary>
    public class RemotePaymentData : ResponseData
    {
        /// <summary>
        /// Идентификатор оплаты
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Идентификатор кассира
        /// </summary>
        public string ClerkId { get; set; }

        /// <summary>
        /// Ключ файла в облаке
        /// </summary>
        public string FileKey { get; set; }
    }
}
