/*
 * Checks payments, settlement and terminal state against a SPIn server whose address, terminal
 * number and key come from environment variables. Each test builds fresh bodies with new GUID
 * reference IDs, so no two tests share a transaction. Assertions compare tuples, and ResultCode
 * "2" is the expected answer to every refused request.
 */
using Clients.Dejavoo.Clients;
using Clients.Dejavoo.Models;
using Clients.Dejavoo.Models.Configs;
using Serilog.Core;
using System;
using System.Linq;
using Xunit;

namespace Clients.Dejavoo.Tests
{
    /// <summary>
    /// Платежи и состояние терминала через заглушку SPIn (stubs/spin.js)
    /// </summary>
    public class PaymentClientTests
    {
        /// <summary>
        /// Static, so the variables are read once and shared by every test.
        /// </summary>
        private static readonly string Server = Environment.GetEnvironmentVariable("DEJAVOO_SERVER");
        private static readonly string Tpn = Environment.GetEnvironmentVariable("DEJAVOO_TPN");
        private static readonly string Authkey = Environment.GetEnvironmentVariable("DEJAVOO_AUTHKEY");

        /// <summary>
        /// xUnit builds a new instance for each test, so both clients are new per test; Logger.None
        /// discards the log lines.
        /// </summary>
        private readonly PaymentClient _client = new(new DejavooClientConfig { Server = Server }, Logger.None);
        private readonly CommonClient _common = new(Logger.None);

        /// <summary>
        /// Every call yields a new reference ID, so a body must be reused to act on the same
        /// transaction; TipAmount stays null unless a test sets it.
        /// </summary>
        private static DejavooBody Body(decimal amount, string paymentType = "Credit") => new()
        {
            Amount = amount,
            PaymentType = paymentType,
            ReferenceId = Guid.NewGuid().ToString("N"),
            InvoiceNumber = "INV-1",
            Tpn = Tpn,
            Authkey = Authkey
        };

        private StatusBody Status(string referenceId) => new() { ReferenceId = referenceId, Tpn = Tpn, Authkey = Authkey };

        [Fact]
        public void Sale()
        {
            var body = Body(10.1m);
            body.TipAmount = 0.2m;
            var data = _client.Sale(body).Data;
            Assert.Equal("0", data.GeneralResponse.ResultCode);
            Assert.Equal(("Sale", body.ReferenceId, "INV-1"), (data.TransactionType, data.ReferenceId, data.InvoiceNumber));
            // The total adds the tip: 10.1 + 0.2 = 10.3.
            Assert.Equal((10.1m, 0.2m, 10.3m), (data.Amounts.Amount, data.Amounts.TipAmount, data.Amounts.TotalAmount));
        }

        [Fact]
        public void Auth()
        {
            var data = _client.Auth(Body(5m)).Data;
            Assert.Equal(("0", "Auth", 5m), (data.GeneralResponse.ResultCode, data.TransactionType, data.Amounts.TotalAmount));
        }

        [Fact]
        public void TipAdjust()
        {
            var body = Body(20m);
            // Authorizes first and reuses the same body, so the tip adjustment targets that
            // reference ID; 20 + 3 gives a total of 23.
            _client.Auth(body);
            body.TipAmount = 3m;
            var data = _client.TipAdjust(body).Data;
            Assert.Equal((3m, 23m), (data.Amounts.TipAmount, data.Amounts.TotalAmount));
        }

        [Fact]
        public void Return()
        {
            // No earlier sale is needed, and the amount is checked on Amount rather than on the
            // total.
            var data = _client.Return(Body(7.5m)).Data;
            Assert.Equal(("0", "Return", 7.5m), (data.GeneralResponse.ResultCode, data.TransactionType, data.Amounts.Amount));
        }

        [Fact]
        public void Void()
        {
            var body = Body(9m);
            _client.Sale(body);
            Assert.True(_client.Void(body).Data.Voided);
            Assert.True(_client.GetStatus(Status(body.ReferenceId)).Data.Voided);
            // A second void of the same reference ID is expected to be refused.
            Assert.Equal("2", _client.Void(body).Data.GeneralResponse.ResultCode);
        }

        [Fact]
        public void GetStatus()
        {
            var body = Body(11m);
            var sale = _client.Sale(body).Data;
            var data = _client.GetStatus(Status(body.ReferenceId)).Data;
            // The status must carry the auth code returned by the sale.
            Assert.Equal((body.ReferenceId, sale.AuthCode, 11m), (data.ReferenceId, data.AuthCode, data.Amounts.TotalAmount));
        }

        [Fact]
        public void GetStatusList()
        {
            var credit = _client.Sale(Body(1m)).Data;
            var debit = _client.Sale(Body(2m, "Debit")).Data;
            // The range runs from the credit sale's transaction number to the debit sale's, so it
            // spans both; int.Parse throws if a number is not numeric.
            StatusListBody List(string paymentType) => new()
            {
                PaymentType = paymentType,
                TransactionFromIndex = int.Parse(credit.TransactionNumber),
                TransactionToIndex = int.Parse(debit.TransactionNumber),
                Tpn = Tpn,
                Authkey = Authkey
            };
            // Assert.Equal on sequences also checks order: a null payment type expects both sales,
            // credit first, while "Debit" keeps only the second.
            Assert.Equal(new[] { credit.ReferenceId, debit.ReferenceId },
                _client.GetStatusList(List(null)).Data.Transactions.Select(item => item.ReferenceId));
            Assert.Equal(new[] { debit.ReferenceId },
                _client.GetStatusList(List("Debit")).Data.Transactions.Select(item => item.ReferenceId));
        }

        [Fact]
        public void Settle()
        {
            var settle = new SettleBody { Tpn = Tpn, Authkey = Authkey };
            // Settles first so that only the gift sales below are in the register.
            _client.Settle(settle);
            var voided = Body(5m, "Gift");
            _client.Sale(Body(4m, "Gift"));
            _client.Sale(Body(6.25m, "Gift"));
            _client.Sale(voided);
            _client.Void(voided);

            var data = _client.Settle(settle).Data;
            var detail = Assert.Single(data.SettleDetails);
            // The voided 5 is left out, so 4 + 6.25 gives Count: 2 and Total: 10.25.
            Assert.Equal(("Gift", "Approved", "Count: 2, Total: 10.25"), (detail.Application, detail.HostStatus, detail.DetailedMessage));
            // After settlement the voided transaction is no longer found.
            Assert.Equal("2", _client.GetStatus(Status(voided.ReferenceId)).Data.GeneralResponse.ResultCode);
        }

        [Fact]
        public void TerminalStatus()
        {
            Assert.Equal("Online", _common.TerminalStatus(Server, Authkey, Tpn).Data.TerminalStatus);
            // An unknown terminal number yields NotFound rather than an error.
            Assert.Equal("NotFound", _common.TerminalStatus(Server, Authkey, "other").Data.TerminalStatus);
        }

        [Fact]
        public void WrongAuthkey_IsRefused()
        {
            var body = Body(1m);
            body.Authkey = "wrong";
            Assert.Equal("2", _client.Sale(body).Data.GeneralResponse.ResultCode);
            Assert.Equal("2", _common.TerminalStatus(Server, "wrong", Tpn).Data.GeneralResponse.ResultCode);
        }

        [Fact]
        public void UnknownReferenceId_IsRefused()
        {
            var body = Body(1m);
            // The reference ID was never sent, so both the status and the tip adjustment are
            // refused.
            Assert.Equal("2", _client.GetStatus(Status(body.ReferenceId)).Data.GeneralResponse.ResultCode);
            Assert.Equal("2", _client.TipAdjust(body).Data.GeneralResponse.ResultCode);
        }

        [Fact]
        public void ServerNotListening_ReturnsError()
        {
            // Nothing listens on port 1, so the connection fails; the failure is returned in
            // ErrorException instead of being thrown.
            var client = new PaymentClient(new DejavooClientConfig { Server = "http://127.0.0.1:1/" }, Logger.None);
            Assert.NotNull(client.Sale(Body(1m)).ErrorException);
            Assert.NotNull(_common.TerminalStatus("http://127.0.0.1:1/", Authkey, Tpn).ErrorException);
        }
    }
}
