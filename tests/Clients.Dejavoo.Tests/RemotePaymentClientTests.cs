/*
 * Checks payment files in S3 through RemotePaymentClient, using the bucket named in an environment
 * variable. Each instance takes a random eight-character terminal number, so files written by
 * other tests never match its listing. Create wraps CreateFile in SentToS3, and Payments lists
 * what GetPayments finds for that number.
 */
using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models;
using Clients.Dejavoo.Models.Configs;
using LazyCache;
using Serilog.Core;
using System;
using Xunit;

namespace Clients.Dejavoo.Tests
{
    /// <summary>
    /// Файлы оплат в облаке через заглушку S3 (stubs/s3.js)
    /// </summary>
    public class RemotePaymentClientTests
    {
        private readonly RemotePaymentClient _client = new(Logger.None, new CachingService());
        /// <summary>
        /// The first eight hex digits of a new GUID.
        /// </summary>
        private readonly string _tpn = Guid.NewGuid().ToString("N").Substring(0, 8);

        private AwsSettings Settings(string tpn) => new()
        {
            AccessKey = "S3RVER",
            SecretKey = "S3RVER",
            BucketName = Environment.GetEnvironmentVariable("DEJAVOO_BUCKET"),
            TpnList = new[] { tpn }
        };

        /// <summary>
        /// The doubled braces stand for literal braces; Payment("A1") gives Id "A1", ClerkId "C-A1"
        /// and an Amount of 12.5, with no total.
        /// </summary>
        private static string Payment(string id) => $"{{\"Id\":\"{id}\",\"ClerkId\":\"C-{id}\",\"PaymentType\":\"Credit\",\"Amounts\":{{\"Amount\":12.5}}}}";

        private void Create(string key, string content) =>
            _client.SentToS3(Settings(_tpn), client => _client.CreateFile(client, Settings(_tpn), key, content));

        /// <summary>
        /// With no arguments, excludedLines is an empty array.
        /// </summary>
        private RemotePaymentData[] Payments(params string[] excludedLines) => _client.GetPayments(Settings(_tpn), excludedLines);

        [Fact]
        public void CreateFile()
        {
            Create($"pay_{_tpn}_1.json", Payment("A1"));
            var payment = Assert.Single(Payments());
            Assert.Equal(("A1", 12.5m), (payment.Id, payment.Amounts.Amount));
        }

        [Fact]
        public void DeleteFile()
        {
            Create($"pay_{_tpn}_1.json", Payment("D1"));
            _client.SentToS3(Settings(_tpn), client => _client.DeleteFile(client, Settings(_tpn), $"pay_{_tpn}_1.json"));
            // After the delete, nothing is found for this terminal.
            Assert.Empty(Payments());
        }

        [Fact]
        public void RenameFile()
        {
            Create($"pay_{_tpn}_1.json", Payment("R1"));
            _client.SentToS3(Settings(_tpn), client => _client.RenameFile(client, Settings(_tpn), $"pay_{_tpn}_1.json", $"done_{_tpn}_1.json"));
            var payment = Assert.Single(Payments());
            // A renamed file is still found, with FileKey holding the new key.
            Assert.Equal(($"done_{_tpn}_1.json", "R1"), (payment.FileKey, payment.Id));
        }

        [Fact]
        public void GetPayments()
        {
            var other = Guid.NewGuid().ToString("N").Substring(0, 8);
            Create($"pay_{_tpn}_1.json", Payment("G1"));
            Create($"pay_{other}_1.json", Payment("G2"));
            // The spaces around the terminal number must not stop the match; the file for the
            // other number must be left out.
            var settings = Settings($" {_tpn} ");
            var payment = Assert.Single(_client.SentToS3(settings, client => _client.GetPayments(client, settings, new string[0])));
            // Id comes back as ReferenceId and ClerkId as InvoiceNumber.
            Assert.Equal(("G1", "C-G1", $"pay_{_tpn}_1.json"), (payment.ReferenceId, payment.InvoiceNumber, payment.FileKey));
        }

        [Fact]
        public void GetPayments_ReadsEveryPageOfKeys()
        {
            var settings = Settings(_tpn);
            // A bucket of its own, so the thousand filler keys touch no other test.
            settings.BucketName = $"pages-{_tpn}";
            _client.SentToS3(settings, client =>
            {
                client.PutBucket(settings.BucketName);
                // S3 lists at most 1000 keys per page, and a0000 to a0999 sort before "pay_", so
                // the payment is found only if every page is read.
                for (var i = 0; i < 1000; i++)
                    _client.CreateFile(client, settings, $"a{i:D4}", "{}");
                _client.CreateFile(client, settings, $"pay_{_tpn}_1.json", Payment("P1"));
            });
            Assert.Equal("P1", Assert.Single(_client.GetPayments(settings, new string[0])).Id);
        }

        [Fact]
        public void GetPayments_LeavesOutExcludedAndBrokenFiles()
        {
            Create($"pay_{_tpn}_1.json", Payment("E1"));
            Create($"done_{_tpn}_2.json", Payment("E2"));
            Create($"pay_{_tpn}_3.json", "not json");
            // The "done_" exclusion drops the second file, and the invalid JSON in the third is
            // skipped rather than thrown.
            Assert.Equal("E1", Assert.Single(Payments("done_")).Id);
        }
    }
}
