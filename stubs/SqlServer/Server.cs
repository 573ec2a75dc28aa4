// Stand-in for SQL Server, written from this project's calls: speaks enough TDS on 127.0.0.1 for
// System.Data.SqlClient (pre-login without encryption, login, batches, RPC, transactions, errors).
namespace SqlServerStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    /// <summary>Start(port) in process (port 0 takes a free one), or run the exe: SqlServerStandIn.exe [port] [sqlite file].</summary>
    public class Server
    {
        // Pre-login answer: version 12.0, encryption not supported, instance ok, no MARS.
        private static readonly byte[] PreLogin = { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 12, 0, 0, 0, 0, 0, 2, 0, 0 };
        private readonly TcpListener _Listener;
        private readonly Engine _Engine;

        private Server(int port, string database)
        {
            _Engine = new Engine(database);
            // The listener binds only to the loopback address, whereas SQL Server listens on the
            // addresses it is configured for.
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_Listener.LocalEndpoint).Port;

        public static Server Start(int port, string database = ":memory:") => new Server(port, database);

        public void Stop()
        {
            _Listener.Stop();
            lock (_Engine) _Engine.Close();
        }

        private static void Main(string[] args)
        {
            var server = Start(args.Length > 0 ? int.Parse(args[0]) : 1433, args.Length > 1 ? args[1] : ":memory:");
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _Listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            long transaction = 0;
            bool open = false;
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    int type;
                    byte[] d;
                    while ((d = Read(stream, out type)) != null)
                    {
                        var ms = new MemoryStream();
                        var w = new BinaryWriter(ms);
                        if (type == 0x12)
                        {
                            w.Write(PreLogin);
                        }
                        else if (type == 0x10)
                        {
                            // Any login is acknowledged without reading the login packet, so user
                            // name, password and database are ignored; SQL Server checks them and
                            // answers a failed login with an error.
                            Tds.Token(w, 0xAD, a => { a.Write(new byte[] { 1, 0x74, 0, 0, 4 }); Tds.BVar(a, "SQL Server stand-in"); a.Write(new byte[] { 12, 0, 0, 0 }); });
                            // The default collation (Latin1, case-insensitive), which the client needs to send parameters.
                            w.Write(new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 });
                            Tds.Done(w, 0xFD, 0, 0, 0);
                        }
                        else if (type == 6)
                        {
                            // An attention is only acknowledged, because each request is answered
                            // in full before the next packet is read; SQL Server cancels the
                            // running batch.
                            Tds.Done(w, 0xFD, 0x20, 0, 0);
                        }
                        else
                        {
                            // One lock runs the requests of all connections one at a time on a
                            // single engine, where SQL Server runs sessions side by side.
                            lock (_Engine)
                            {
                                try
                                {
                                    int h = BitConverter.ToInt32(d, 0);
                                    if (type == 1)
                                    {
                                        _Engine.Run(Encoding.Unicode.GetString(d, h, d.Length - h), null, w, false);
                                        Tds.Done(w, 0xFD, 0, 0, 0);
                                    }
                                    else if (type == 3)
                                    {
                                        Call(d, h, w);
                                    }
                                    else if (type == 0x0E)
                                    {
                                        // Transaction manager request: 5 begin, 7 commit, 8 rollback.
                                        int kind = BitConverter.ToUInt16(d, h);
                                        _Engine.Exec(kind == 5 ? "BEGIN" : kind == 7 ? "COMMIT" : "ROLLBACK");
                                        open = kind == 5;
                                        // ENVCHANGE 8/9/10 with the transaction's id as new (begin) or old value.
                                        var id = new byte[] { 8 }.Concat(BitConverter.GetBytes(open ? ++transaction : transaction)).ToArray();
                                        Tds.Token(w, 0xE3, e => { e.Write((byte)(kind == 5 ? 8 : kind == 7 ? 9 : 10)); e.Write(open ? id : new byte[] { 0 }); e.Write(open ? new byte[] { 0 } : id); });
                                        Tds.Done(w, 0xFD, 0, 0, 0);
                                    }
                                }
                                catch (Exception e)
                                {
                                    var error = Engine.Error(e);
                                    // Every error goes out with state 1 and severity 16, whereas
                                    // SQL Server sends each error's own state and severity.
                                    Tds.Token(w, 0xAA, t => { t.Write(error.Number); t.Write(new byte[] { 1, 16 }); t.Write((ushort)error.Message.Length); t.Write(Encoding.Unicode.GetBytes(error.Message)); Tds.BVar(t, "127.0.0.1"); Tds.BVar(t, ""); t.Write(1); });
                                    Tds.Done(w, type == 3 ? (byte)0xFE : (byte)0xFD, 2, 0, 0);
                                }
                            }
                        }
                        Send(stream, ms.ToArray());
                    }
                }
            }
            catch (Exception)
            {
            }
            if (open)
            {
                lock (_Engine) try { _Engine.Exec("ROLLBACK"); } catch (Exception) { }
            }
        }

        /// <summary>RPC request: procedure name or id (10 is sp_executesql), option flags, then parameters.</summary>
        private void Call(byte[] d, int p, BinaryWriter w)
        {
            int length = BitConverter.ToUInt16(d, p);
            string name = length == 0xFFFF ? "sp_executesql" : Encoding.Unicode.GetString(d, p + 2, length * 2);
            p += (length == 0xFFFF ? 4 : 2 + length * 2) + 2;
            var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
            {
                string key = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + d[p] * 2;
                byte status = d[p++];
                object value = Value(d, ref p);
                // Status bit 2 asks for the procedure's default.
                if ((status & 2) == 0)
                {
                    // sp_executesql's statement and declarations come without names.
                    args[key == "" ? (args.Count == 0 ? "@stmt" : "@params") : key] = value;
                }
            }
            _Engine.Call(name, args, w);
            Tds.Done(w, 0xFE, 0, 0, 0);
        }

        /// <summary>Reads a parameter's TYPE_INFO and value; null for SQL NULL.</summary>
        private static object Value(byte[] d, ref int p)
        {
            byte t = d[p++];
            int o, l;
            switch (t)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F:
                    l = d[p + 1];
                    o = p + 2;
                    p = o + l;
                    if (l == 0) return null;
                    if (t == 0x68) return d[o] != 0;
                    if (t == 0x6D) return l == 4 ? BitConverter.ToSingle(d, o) : BitConverter.ToDouble(d, o);
                    if (t == 0x6F) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, o)).AddTicks(BitConverter.ToInt32(d, o + 4) * 100000L / 3);
                    return l == 1 ? d[o] : l == 2 ? BitConverter.ToInt16(d, o) : l == 4 ? BitConverter.ToInt32(d, o) : (object)BitConverter.ToInt64(d, o);
                case 0x6A: case 0x6C:
                    byte scale = d[p + 2];
                    l = d[p + 3];
                    o = p + 4;
                    p = o + l;
                    if (l == 0) return null;
                    return new decimal(BitConverter.ToInt32(d, o + 1), l > 5 ? BitConverter.ToInt32(d, o + 5) : 0, l > 9 ? BitConverter.ToInt32(d, o + 9) : 0, d[o] == 0, scale);
                case 0xE7: case 0xEF:
                    bool max = BitConverter.ToUInt16(d, p) == 0xFFFF;
                    p += 7;
                    if (!max)
                    {
                        l = BitConverter.ToUInt16(d, p);
                        p += 2;
                        if (l == 0xFFFF) return null;
                        p += l;
                        return Encoding.Unicode.GetString(d, p - l, l);
                    }
                    p += 8;
                    if (BitConverter.ToUInt64(d, p - 8) == ulong.MaxValue) return null;
                    var text = new MemoryStream();
                    for (; (l = BitConverter.ToInt32(d, p)) != 0; p += 4 + l)
                    {
                        text.Write(d, p + 4, l);
                    }
                    p += 4;
                    return Encoding.Unicode.GetString(text.ToArray());
            }
            // Parameters of any TDS type other than those in the cases above are refused, while
            // SQL Server accepts every type it defines.
            throw new SqlError(50000, "The stand-in takes no parameter of TDS type 0x" + t.ToString("X2") + ".");
        }

        private static byte[] Read(Stream s, out int type)
        {
            var message = new MemoryStream();
            var h = new byte[8];
            type = 0;
            do
            {
                if (!Fill(s, h))
                {
                    return null;
                }
                type = h[0];
                var data = new byte[((h[2] << 8) | h[3]) - 8];
                if (!Fill(s, data))
                {
                    return null;
                }
                message.Write(data, 0, data.Length);
            }
            while ((h[1] & 1) == 0);
            return message.ToArray();
        }

        private static bool Fill(Stream s, byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
            {
                if ((r = s.Read(buffer, n, buffer.Length - n)) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static void Send(Stream s, byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(4088, data.Length - offset);
                // Responses are always cut into packets of at most 4096 bytes including the
                // header, and login announces no packet size; SQL Server uses the packet size the
                // client asked for.
                s.Write(new byte[] { 4, (byte)(offset + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 }, 0, 8);
                s.Write(data, offset, n);
                offset += n;
            }
            while (offset < data.Length);
        }
    }

    /// <summary>Writes the TDS tokens of results.</summary>
    internal static class Tds
    {
        /// <summary>A token with its length before the body.</summary>
        public static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            body(new BinaryWriter(ms));
            w.Write(token);
            w.Write((ushort)ms.Length);
            w.Write(ms.ToArray());
        }

        public static void BVar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        public static void Done(BinaryWriter w, byte token, int status, int command, long count)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(count);
        }

        public static void ReturnStatus(BinaryWriter w, int value)
        {
            w.Write((byte)0x79);
            w.Write(value);
        }

        /// <summary>COLMETADATA and ROW tokens; the SQL type comes from SQLite's declared type, else from the values.</summary>
        public static void Result(BinaryWriter w, string[] names, string[] types, List<object[]> rows)
        {
            w.Write((byte)0x81);
            w.Write((ushort)names.Length);
            var kinds = new char[names.Length];
            var scales = new byte[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                object sample = rows.Select(r => r[i]).FirstOrDefault(v => !(v is DBNull));
                string t = types[i] == "" ? (sample is long ? "int" : sample is double ? "float" : "") : types[i].ToLowerInvariant();
                kinds[i] = t.Contains("bigint") ? 'l' : t.Contains("int") ? 'i' : t.StartsWith("bit") ? 'b' : Regex.IsMatch(t, "dec|num|money") ? 'd'
                    : Regex.IsMatch(t, "float|real|double") ? 'f' : Regex.IsMatch(t, "date|time") ? 't' : 's';
                var m = Regex.Match(t, @",\s*(\d+)");
                scales[i] = (byte)(m.Success ? int.Parse(m.Groups[1].Value) : t.Contains("money") ? 4 : 0);
                w.Write(0);
                w.Write((ushort)1);
                switch (kinds[i])
                {
                    case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                    case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                    case 'b': w.Write(new byte[] { 0x68, 1 }); break;
                    case 'd': w.Write(new byte[] { 0x6A, 17, 38, scales[i] }); break;
                    case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                    case 't': w.Write(new byte[] { 0x6F, 8 }); break;
                    // Every column that is not numeric, bit or date is described as nvarchar(max),
                    // where SQL Server reports the column's real type and length.
                    default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 }); break;
                }
                BVar(w, names[i]);
            }
            foreach (var row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < names.Length; i++)
                {
                    object v = row[i];
                    if (kinds[i] == 's')
                    {
                        if (v is DBNull)
                        {
                            w.Write(ulong.MaxValue);
                            continue;
                        }
                        var b = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        w.Write((ulong)b.Length);
                        if (b.Length > 0)
                        {
                            w.Write(b.Length);
                            w.Write(b);
                        }
                        w.Write(0);
                    }
                    else if (v is DBNull)
                    {
                        w.Write((byte)0);
                    }
                    else
                    {
                        w.Write((byte)(kinds[i] == 'd' ? 17 : kinds[i] == 'i' ? 4 : kinds[i] == 'b' ? 1 : 8));
                        switch (kinds[i])
                        {
                            case 'l': w.Write(Convert.ToInt64(v)); break;
                            case 'i': w.Write(Convert.ToInt32(v)); break;
                            case 'b': w.Write(Convert.ToBoolean(v)); break;
                            case 'f': w.Write(Convert.ToDouble(v)); break;
                            case 't':
                                var date = v as DateTime? ?? DateTime.Parse(Convert.ToString(v), CultureInfo.InvariantCulture);
                                w.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                                w.Write((int)(date.TimeOfDay.Ticks * 3 / 100000));
                                break;
                            case 'd':
                                decimal x = Math.Round(Convert.ToDecimal(v), scales[i]);
                                int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(x) * (decimal)Math.Pow(10, scales[i])));
                                w.Write((byte)(x < 0 ? 0 : 1));
                                w.Write(bits[0]);
                                w.Write(bits[1]);
                                w.Write(bits[2]);
                                w.Write(0);
                                break;
                        }
                    }
                }
            }
        }
    }
}
