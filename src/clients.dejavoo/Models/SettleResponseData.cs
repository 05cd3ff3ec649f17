namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Ответ на обнуление внутреннего реестра
    /// </summary>
    public class SettleResponseData
    {
        /// <summary>
        /// Итоги по типам оплаты
        /// </summary>
        public SettleDetailData[] SettleDetails { get; set; }

        /// <summary>
        /// Общий результат запроса
        /// </summary>
        public GeneralResponseData GeneralResponse { get; set; }
    }
}
