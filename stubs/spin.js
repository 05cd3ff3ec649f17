// Stand-in for Dejavoo's SPIn proxy and the one terminal behind it, which approves every well-formed request.
// Not the real service: it keeps one batch of transactions in memory for the library's tests and example.
// Start: node stubs/spin.js PORT TPN AUTHKEY (binds 127.0.0.1:PORT)
const http = require('http');
const [port, tpn, authkey] = process.argv.slice(2);
let batch = [];

const general = (code, status, message) => ({ GeneralResponse: { ResultCode: code, StatusCode: status, Message: message } });
const error = (status, message) => general('2', status, message);
const approved = t => ({ ...t, ...general('0', '0000', 'Approved') });
const find = id => batch.find(t => t.ReferenceId === id);
const total = t => { t.Amounts.TotalAmount = Math.round((t.Amounts.Amount + t.Amounts.TipAmount) * 100) / 100; return t; };

function record(type, b) {
  if (!(b.amount > 0)) return error('1001', 'Amount must be above 0');
  if (!b.referenceid || find(b.referenceid)) return error('1002', 'ReferenceId is missing or already used');
  const t = total({
    TransactionType: type, PaymentType: b.paymenttype, ReferenceId: b.referenceid, InvoiceNumber: b.invoicenumber,
    Amounts: { Amount: b.amount, TipAmount: b.tipamount || 0 }, AuthCode: Math.random().toString(36).slice(2, 8).toUpperCase(),
    TransactionNumber: batch.length + 1, Voided: false });
  batch.push(t);
  return approved(t);
}

const routes = {
  'v2/Payment/Sale': b => record('Sale', b),
  'v2/Payment/Auth': b => record('Auth', b),
  'v2/Payment/Return': b => record('Return', b),
  'v2/Payment/TipAdjust': b => {
    const t = find(b.referenceid);
    if (!t || !['Sale', 'Auth'].includes(t.TransactionType)) return error('1003', 'Sale or Auth not found');
    t.Amounts.TipAmount = b.tipamount || 0;
    return approved(total(t));
  },
  'v2/Payment/Void': b => {
    const t = find(b.referenceid);
    if (!t) return error('1003', 'Transaction not found');
    if (t.Voided) return error('1004', 'Transaction already voided');
    t.Voided = true;
    return approved(t);
  },
  'v2/Payment/Status': b => { const t = find(b.referenceid); return t ? approved(t) : error('1003', 'Transaction not found'); },
  'v2/Payment/StatusList': b => approved({ Transactions: batch.filter(t =>
    t.TransactionNumber >= b.transactionfromindex && t.TransactionNumber <= b.transactiontoindex &&
    (!b.paymenttype || t.PaymentType === b.paymenttype)) }),
  'v2/Payment/Settle': () => {
    const types = [...new Set(batch.map(t => t.PaymentType))];
    const SettleDetails = types.map(type => {
      const open = batch.filter(t => t.PaymentType === type && !t.Voided);
      const sum = open.reduce((s, t) => s + t.Amounts.TotalAmount, 0);
      return { Application: type, HostStatus: 'Approved', DetailedMessage: `Count: ${open.length}, Total: ${sum.toFixed(2)}` };
    });
    batch = [];
    return approved({ SettleDetails });
  },
};

function terminalStatus(query) {
  if (query.get('request.tpn') !== tpn) return approved({ TerminalStatus: 'NotFound' });
  if (query.get('request.authkey') !== authkey) return error('1102', 'Not authorized');
  return approved({ TerminalStatus: 'Online' });
}

http.createServer((req, res) => {
  let text = '';
  req.on('data', chunk => text += chunk);
  req.on('end', () => {
    const url = new URL(req.url, 'http://localhost');
    const route = Object.keys(routes).find(r => url.pathname.endsWith('/' + r));
    let answer;
    if (req.method === 'GET' && url.pathname.endsWith('/v2/Common/TerminalStatus')) answer = terminalStatus(url.searchParams);
    else if (req.method === 'POST' && route) {
      let body = {};
      try { body = JSON.parse(text || '{}'); } catch { answer = error('1000', 'Body is not JSON'); }
      const b = Object.fromEntries(Object.entries(body || {}).map(([k, v]) => [k.toLowerCase(), v]));
      answer = answer || (b.tpn !== tpn ? error('1101', 'Terminal not found')
        : b.authkey !== authkey ? error('1102', 'Not authorized') : routes[route](b));
    }
    res.writeHead(answer ? 200 : 404, { 'Content-Type': 'application/json' });
    res.end(answer ? JSON.stringify(answer) : '{"Message":"Not found"}');
  });
}).listen(Number(port), '127.0.0.1');
