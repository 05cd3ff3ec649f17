using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models;
using RestSharp;

namespace Clients.Dejavoo.Interfaces
{
    /// <summary>
    /// Клиент для работы с платежной системой (v2)
    /// </summary>
    public interface IPaymentClient
    {
        /// <summary>
        /// Отправить запрос на оплату картой без обнуления внутреннего реестра в DvTech
        /// </summary>
        RestResponse<ResponseData> Auth(DejavooBody body);

        /// <summary>
        /// Отправить запрос на изменение чаевых, сумма списания может быть увеличена или уменьшена, агрегатор тоже может изменить чаевые в процессе (?)
        /// </summary>
        RestResponse<ResponseData> TipAdjust(DejavooBody body);

        /// <summary>
        /// Отправить запрос на возврат платежа
        /// </summary>
        RestResponse<ResponseData> Return(DejavooBody body);

        /// <summary>
        /// Отправить запрос на отмену платежа
        /// </summary>
        RestResponse<ResponseData> Void(DejavooBody body);

        /// <summary>
        /// Отправить запрос на покупку
        /// </summary>
        RestResponse<ResponseData> Sale(DejavooBody body);

        /// <summary>
        /// Отправить запрос на получения списка транзакций
        /// </summary>
        RestResponse<StatusListResponseData> GetStatusList(StatusListBody body);

        /// <summary>
        /// Проверка статуса транзакции и её результата
        /// </summary>
        RestResponse<ResponseData> GetStatus(StatusBody body);

        /// <summary>
        /// Отправить запрос на обнуление внутреннего реестра в DvTech
        /// </summary>
        RestResponse<SettleResponseData> Settle(SettleBody body);
    }
}
