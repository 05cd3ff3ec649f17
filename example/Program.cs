/*
 * Runs one pass against a SPIn server and an S3 bucket: it prints the terminal's state, makes a
 * credit sale, reads that sale back by its reference ID, stores a JSON copy of it in the bucket
 * and lists the payments found there. Arguments are read by position, and all seven are needed.
 */
using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models;
using Clients.Dejavoo.Models.Configs;
using LazyCache;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Globalization;

namespace Clients.Dejavoo.Example
{
    /// <summary>
    /// Пример: состояние терминала, покупка и её статус, файл оплаты в облаке
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Аргументы: адрес SPIn, номер терминала, ключ авторизации, сумма, хранилище S3, ключ доступа и секретный ключ S3
        /// </summary>
        public static void Main(string[] args)
        {
            // Only the first three arguments are read here, so too short a list may fail only
            // after earlier requests have already been sent.
            var (server, tpn, authkey) = (args[0], args[1], args[2]);
            var logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();

            var terminal = new CommonClient(logger).TerminalStatus(server, authkey, tpn).Data;
            Console.WriteLine($"Terminal {tpn}: {terminal.TerminalStatus}");

            var payments = new PaymentClient(new DejavooClientConfig { Server = server }, logger);
            // The amount is parsed with the invariant culture, so "12.50" needs a dot on any
            // locale; the reference ID is a new 32-digit hex GUID without dashes on each run.
            var sale = payments.Sale(new DejavooBody
            {
                Amount = decimal.Parse(args[3], CultureInfo.InvariantCulture),
                PaymentType = "Credit",
                ReferenceId = Guid.NewGuid().ToString("N"),
                InvoiceNumber = "1",
                Tpn = tpn,
                Authkey = authkey
            }).Data;
            Console.WriteLine($"Sale {sale.ReferenceId}: {sale.Amounts.TotalAmount}, {sale.GeneralResponse.Message}");

            // Looks up the sale just made by its reference ID, with the payment type left null.
            var status = payments.GetStatus(new StatusBody { ReferenceId = sale.ReferenceId, Tpn = tpn, Authkey = authkey }).Data;
            Console.WriteLine($"Status {status.ReferenceId}: {status.TransactionType} {status.Amounts.TotalAmount}, {status.GeneralResponse.Message}");

            // The bucket is args[4], ahead of the access key and the secret key.
            var settings = new AwsSettings { AccessKey = args[5], SecretKey = args[6], BucketName = args[4], TpnList = new[] { tpn } };
            var remote = new RemotePaymentClient(logger, new CachingService());
            var content = JsonConvert.SerializeObject(new RemotePaymentData { Id = sale.ReferenceId, ClerkId = "1", Amounts = sale.Amounts });
            // The key embeds the terminal number listed in TpnList, e.g. payment_{tpn}_{id}.json.
            remote.SentToS3(settings, client => remote.CreateFile(client, settings, $"payment_{tpn}_{sale.ReferenceId}.json", content));

            // The empty array excludes no files.
            foreach (var payment in remote.GetPayments(settings, new string[0]))
                Console.WriteLine($"Remote payment {payment.ReferenceId}: {payment.Amounts.TotalAmount}, {payment.FileKey}");
        }
    }
}
