namespace Clients.Dejavoo.Models.Configs
{
    /// <summary>
    /// Конфигурация клиента платежной системы
    /// </summary>
    public class DejavooClientConfig
    {
        /// <summary>
        /// Адрес сервера SPIn
        /// </summary>
        public string Server { get; set; }
    }
}
