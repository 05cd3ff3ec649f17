using Amazon.S3;
using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models.Configs;
using System;
using Clients.Dejavoo.Models;

namespace Clients.Dejavoo.Interfaces
{
    /// <summary>
    /// Клиент для работы с облаком
    /// </summary>
    public interface IRemotePaymentClient
    {
        /// <summary>
        /// Создать файл
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="fileKey">Ключ</param>
        /// <param name="content">Содержимое</param>
        void CreateFile(AmazonS3Client client, AwsSettings settings, string fileKey, string content);
        
        /// <summary>
        /// Удалить файл
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="fileKey">Ключ</param>
        void DeleteFile(AmazonS3Client client, AwsSettings settings, string fileKey);
        
        /// <summary>
        /// Получить данные карты
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="excludedLines">Запрещенные слова для фильтрации оплат</param>
        RemotePaymentData[] GetPayments(AmazonS3Client client, AwsSettings settings, string[] excludedLines);
        
        /// <summary>
        /// Получить данные карты
        /// </summary>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="excludedLines">Запрещенные слова для фильтрации оплат</param>
        RemotePaymentData[] GetPayments(AwsSettings settings, string [] excludedLines);
        
        /// <summary>
        /// Переименовать файл
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="fileKey">Ключ</param>
        /// <param name="newFileKey">Новый ключ</param>
        void RenameFile(AmazonS3Client client, AwsSettings settings, string fileKey, string newFileKey);
        
        /// <summary>
        /// Подключиться к S3
        /// </summary>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="action">Действие</param>
        void SentToS3(AwsSettings settings, Action<AmazonS3Client> action);

        /// <summary>
        /// Подключиться к S3
        /// </summary>
        /// <typeparam name="T">Тип внутренних данных</typeparam>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="action">Действие</param>
        T SentToS3<T>(AwsSettings settings, Func<AmazonS3Client, T> action);
    }
}
