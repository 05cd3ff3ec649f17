namespace Clients.Dejavoo.Models.Configs
{
    /// <summary>
    /// Параметры AWS
    /// </summary>
    public class AwsSettings
    {
        /// <summary>
        /// Ключ доступа
        /// </summary>
        public string AccessKey { get; set; }

        /// <summary>
        /// Секретный ключ
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// Название хранилища
        /// </summary>
        public string BucketName { get; set; }

        /// <summary>
        /// Список номеров терминалов
        /// </summary>
        public string[] TpnList { get; set; }
    }
}
