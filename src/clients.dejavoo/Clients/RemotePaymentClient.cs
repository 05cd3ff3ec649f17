/*
 * Reads payment transaction records stored as JSON objects in an S3 bucket and creates, deletes
 * and renames objects there. The SentToS3 overloads build a client from the settings' access keys
 * for the US East 1 region, run the supplied action and dispose the client, and the methods that
 * take a client expect one obtained this way. GetPayments lists every key in the bucket, keeps the
 * keys that match a configured TPN and none of the excluded lines, downloads each body through a
 * five-minute cache and deserializes it. RenameFile is built from the same pieces: a cached read,
 * a create, then a delete.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Clients.Dejavoo.Interfaces;
using Clients.Dejavoo.Models;
using Clients.Dejavoo.Models.Configs;
using LazyCache;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Serilog;

namespace Clients.Dejavoo.Clients
{
    /// <summary>
    /// Клиент для работы с облаком
    /// </summary>
    public sealed class RemotePaymentClient : IRemotePaymentClient
    {
        /// <summary>
        /// Логгер
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Кеш
        /// </summary>
        private readonly IAppCache _appCache;

        /// <summary>
        /// Конструктор
        /// </summary>
        public RemotePaymentClient(ILogger logger, IAppCache appCache)
        {
            // Keeps the logger and the cache that GetFileData uses for object bodies.
            _logger = logger;
            _appCache = appCache;
        }

        /// <inheritdoc/>
        public RemotePaymentData[] GetPayments(
            AmazonS3Client client,
            AwsSettings settings,
            string[] excludedLines)
        {
            // Each key is paired with every trimmed TPN, so a key matching two TPNs is returned
            // twice: "a_123_456.json" with TPNs "123" and "456" yields two records. A key is
            // dropped if it contains any excluded line, and with no excluded lines every key
            // passes. ToArray runs the whole lazy chain here, so every S3 call finishes before the
            // caller's client is disposed.
            var data = GetFileNames(client, settings)
                .SelectMany(key => settings.TpnList.Select(tpn => new
                {
                    Key = key,
                    Tpn = tpn.Trim()
                }))
                .Where(item => !excludedLines.Any(line => item.Key.Contains(line)))
                .Where(item => item.Key.Contains($"_{item.Tpn}_"))
                .Select(item => new
                {
                    FileName = item.Key,
                    Data = GetFileData(client, settings, item.Key)
                })
                .Where(item => !string.IsNullOrWhiteSpace(item.Data))
                .Select(item =>
                {
                    // A body that fails to parse, or parses to null and then throws on the first
                    // assignment, is logged at Information level and skipped instead of failing
                    // the whole batch.
                    try
                    {
                        var transaction = JsonConvert.DeserializeObject<RemotePaymentData>(item.Data);
                        transaction.FileKey = item.FileName;
                        // Copies Id into ReferenceId and ClerkId into InvoiceNumber, so callers
                        // can read those values under these names.
                        transaction.ReferenceId = transaction.Id;
                        transaction.InvoiceNumber = transaction.ClerkId;
                        return transaction;
                    }
                    catch (Exception e)
                    {
                        _logger.Information("[AWS S3] {Error}",e.Message);
                        return null;
                    }
                })
                .Where(item => item != null)
                .ToArray();

            // The summary log sits in its own try block, so a failure while building it never
            // loses the records already read.
            try
            {
                var sb = new StringBuilder()
                    .AppendLine("[AWS S3] Request transactions.");

                if (settings.TpnList.Any())
                {
                    sb = sb
                        .AppendLine()
                        .AppendLine("TPN's:");
                    // Lists the TPNs as configured, untrimmed, even though matching used trimmed
                    // values.
                    foreach (var tpn in settings.TpnList)
                        sb = sb.AppendLine($"  '{tpn}'");
                }
                else
                {
                    sb = sb.AppendLine("TPNs not sent.");
                }

                if (excludedLines.Any())
                {
                    sb = sb
                        .AppendLine()
                        .AppendLine("Excluded lines:");
                    foreach (var line in excludedLines)
                        sb = sb.AppendLine($"  '{line}'");
                }
                else
                {
                    sb = sb.AppendLine("Excluded lines not sent.");
                }

                if (data.Any())
                {
                    sb = sb
                       .AppendLine()
                       .AppendLine("List of transactions:");
                    foreach (var item in data)
                        sb = sb.AppendLine($"  '{item.FileKey}'");
                }
                else
                {
                    sb = sb.AppendLine("No transactions received.");
                }

                _logger.Information(sb.ToString());
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }

            return data;
        }

        /// <inheritdoc/>
        public RemotePaymentData[] GetPayments(AwsSettings settings, string[] excludedLines) =>
            SentToS3(settings, client => GetPayments(client, settings, excludedLines));


        /// <inheritdoc/>
        public void SentToS3(AwsSettings settings, Action<AmazonS3Client> action)
        {
            // A new client is built and disposed on every call, so the action must not keep it or
            // return anything that still reads through it later.
            var credentials = new BasicAWSCredentials(settings.AccessKey, settings.SecretKey);
            using var client = new AmazonS3Client(credentials, RegionEndpoint.USEast1);
            action(client);
        }

        /// <inheritdoc/>
        public T SentToS3<T>(AwsSettings settings, Func<AmazonS3Client, T> action)
        {
            var credentials = new BasicAWSCredentials(settings.AccessKey, settings.SecretKey);
            using var client = new AmazonS3Client(credentials, RegionEndpoint.USEast1);
            return action(client);
        }

        /// <inheritdoc/>
        public void CreateFile(AmazonS3Client client, AwsSettings settings, string fileKey, string content)
        {
            // The body is uploaded as a string under the given key. An existing object with that
            // key is replaced.
            var request = new PutObjectRequest
            {
                ContentBody = content,
                BucketName = settings.BucketName,
                Key = fileKey
            };
            client.PutObject(request);
            _logger.Information("[AWS S3] File created {FileKey}", fileKey);
        }

        /// <inheritdoc/>
        public void DeleteFile(AmazonS3Client client, AwsSettings settings, string fileKey)
        {
            var request = new DeleteObjectRequest
            {
                BucketName = settings.BucketName,
                Key = fileKey
            };
            client.DeleteObject(request);
            _logger.Information("[AWS S3] File deleted {FileKey}", fileKey);
        }

        /// <inheritdoc/>
        public void RenameFile(AmazonS3Client client, AwsSettings settings, string fileKey, string newFileKey)
        {
            // The content comes through the five-minute cache, so a rename can copy a body that
            // was read earlier rather than the current object. The original is deleted only after
            // the create returns, so a failed upload leaves it in place.
            var content = GetFileData(client, settings, fileKey);
            CreateFile(client, settings, newFileKey, content);

            DeleteFile(client, settings, fileKey);
            _logger.Information("[AWS S3] File renamed {FileKey} -> {NewFileKey}", fileKey, newFileKey);
        }

        /// <summary>
        /// Получить список ключей файлов
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        private string[] GetFileNames(AmazonS3Client client, AwsSettings settings)
        {
            // The listing is paged: each response may be truncated, and its continuation token is
            // fed into the next request until IsTruncated is false. All keys in the bucket are
            // collected, with no prefix filter.
            var request = new ListObjectsV2Request
            {
                BucketName = settings.BucketName
            };
            var keys = new List<string>();
            ListObjectsV2Response response;
            do
            {
                response = client.ListObjectsV2(request);
                keys.AddRange(response.S3Objects.Select(item => item.Key));
                request.ContinuationToken = response.NextContinuationToken;
            }
            while (response.IsTruncated);

            // As in GetPayments, a logging failure is caught so the key list is still returned.
            try
            {
                var sb = new StringBuilder()
                    .AppendLine("[AWS S3] Request list objects.");

                if (keys.Any())
                {
                    sb = sb
                        .AppendLine()
                        .AppendLine("Keys:");
                    foreach (var key in keys)
                        sb = sb.AppendLine($"  '{key}'");
                }
                else
                {
                    // An empty bucket returns an empty array rather than null.
                    sb = sb.AppendLine("The key list was not received.");
                }

                _logger.Information(sb.ToString());
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }

            return keys.ToArray();
        }

        /// <summary>
        /// Получить содержимое файла
        /// </summary>
        /// <param name="client">Клиент AWS</param>
        /// <param name="settings">Параметры AWS</param>
        /// <param name="fileKey">Ключ</param>
        private string GetFileData(AmazonS3Client client, AwsSettings settings, string fileKey) =>
            _appCache.GetOrAdd(
                $"GetFileData {settings.AccessKey} {settings.SecretKey} {settings.BucketName} {fileKey}",
                _ =>
                {
                    // Runs only when the cache holds no entry for this combination of access key,
                    // secret key, bucket and object key, so different accounts and buckets never
                    // share a body. Each entry expires five minutes after it is added.
                    var request = new GetObjectRequest
                    {
                        BucketName = settings.BucketName,
                        Key = fileKey
                    };

                    // The response and reader are disposed as soon as the whole stream is read
                    // into a string.
                    using var response = client.GetObject(request);
                    using var reader = new StreamReader(response.ResponseStream);

                    return reader.ReadToEnd();
                },
            new MemoryCacheEntryOptions
            {
                AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(5)
            });
    }
}
