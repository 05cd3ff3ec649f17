using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models;
using RestSharp;

namespace Clients.Dejavoo.Interfaces
{
    /// <summary>
    /// Клиент для работы с платежной системой
    /// </summary>
    public interface ICommonClient
    {
        /// <summary>
        /// Запрос состояния терминала
        /// </summary>
        /// <param name="server">Адрес сервера</param>
        /// <param name="authKey">Ключ авторизации</param>
        /// <param name="tpn">Номер терминала</param>
        RestResponse<ResponseData> TerminalStatus(string server, string authKey, string tpn);
    }
}
