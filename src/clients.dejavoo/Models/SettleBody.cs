namespace Clients.Dejavoo.Models
{
    /// <summary>
    /// Тело запроса на обнуление внутреннего реестра
    /// </summary>
    public class SettleBody
    {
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
