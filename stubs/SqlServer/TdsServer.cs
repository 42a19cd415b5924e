// Stand-in for SQL Server, which the Collaboration Graph (CollabGraph) reads through System.Data.SqlClient and
// which cannot be had here. A small server on a loopback port that speaks the part of TDS 7 that
// SqlClient uses: PRELOGIN (answered without encryption), LOGIN7, SQL batches and RPC calls (stored
// procedures by name, and sp_executesql for parameterised text). The SQL runs in SQLite
// (Microsoft.Data.Sqlite), values always bound as parameters. The T-SQL scripts named on the command
// line are run first, batch by batch (split at GO); a CREATE PROCEDURE batch keeps the procedure's
// parameters and body, and a call runs the body with the call's parameters. Result sets carry int and
// nvarchar columns as the schema declares them; an error goes back as a TDS error.
//
//     dotnet SqlServer.dll PORT SCRIPT.sql [SCRIPT.sql ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    class Procedure
    {
        public string[] Parameters;
        public string Body;
    }

    static class Program
    {
        static readonly Dictionary<string, Procedure> procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        static readonly object dbLock = new object();
        static SqliteConnection db;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SqlServer PORT [SCRIPT.sql ...]");
                return 2;
            }
            // Every connection shares this one in-memory SQLite connection, serialised by dbLock,
            // so temporary tables, transactions and session settings made by one client are seen
            // by all, where SQL Server keeps them per connection; the data is gone when the
            // process ends.
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            foreach (string script in args.Skip(1))
                RunScript(File.ReadAllText(script));
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1," + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Runs a T-SQL script batch by batch; CREATE PROCEDURE batches are kept, not run.
        /// </summary>
        static void RunScript(string script)
        {
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                Match m = Regex.Match(batch, @"^(?:\s*--[^\n]*\n)*\s*CREATE\s+PROC(?:EDURE)?\s+(?:dbo\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    procedures[m.Groups[1].Value] = new Procedure
                    {
                        Parameters = Regex.Matches(m.Groups[2].Value, @"@\w+").Select(p => p.Value).ToArray(),
                        Body = m.Groups[3].Value
                    };
                }
                else if (batch.Trim().Length > 0)
                {
                    using (SqliteCommand cmd = new SqliteCommand(batch, db))
                        cmd.ExecuteNonQuery();
                }
            }
        }

        #region Connection

        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte type;
                        byte[] message = ReadMessage(stream, out type);
                        if (message == null)
                            return;
                        TokenWriter reply = new TokenWriter();
                        switch (type)
                        {
                            case 0x12: PreLogin(reply); break;
                            case 0x10: Login(message, reply); break;
                            case 0x01: Batch(message, reply); break;
                            case 0x03: Rpc(message, reply); break;
                            case 0x06: reply.Done(0xFD, 0x0020, 0); break;
                            default: reply.Error("Unsupported TDS message " + type); reply.Done(0xFD, 0x0002, 0); break;
                        }
                        reply.Send(stream);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// One message, which may span several packets; null when the client has gone.
        /// </summary>
        static byte[] ReadMessage(Stream s, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(s, header, 8))
                    return null;
                type = header[0];
                int length = header[2] << 8 | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(s, body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        static bool ReadFully(Stream s, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = s.Read(buffer, done, count - done);
                if (n <= 0)
                    return false;
                done += n;
            }
            return true;
        }

        static void PreLogin(TokenWriter reply)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, MARS; then the option data.
            byte[][] data = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                reply.Byte(tokens[i]);
                reply.UShortBE(offset);
                reply.UShortBE(data[i].Length);
                offset += data[i].Length;
            }
            reply.Byte(0xFF);
            foreach (byte[] d in data)
                reply.Bytes(d);
        }

        /// <summary>
        /// Any login is accepted: the user name and password are never read, where SQL Server
        /// refuses a bad login with an error.
        /// </summary>
        static void Login(byte[] login, TokenWriter reply)
        {
            // The client's TDS version, little-endian in LOGIN7, goes back high byte first.
            byte[] version = { login[7], login[6], login[5], login[4] };
            TokenWriter ack = new TokenWriter();
            ack.Byte(1);
            ack.Bytes(version);
            ack.BVarChar("SQL Server stand-in");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            reply.Byte(0xAD);
            reply.UShort(ack.Length);
            reply.Bytes(ack.ToArray());
            // ENVCHANGE: the database, and the collation that strings are sent in.
            TokenWriter env = new TokenWriter();
            env.Byte(1);
            env.BVarChar("master");
            env.BVarChar("");
            reply.Byte(0xE3);
            reply.UShort(env.Length);
            reply.Bytes(env.ToArray());
            reply.Bytes(new byte[] { 0xE3, 8, 0, 7, 5 });
            reply.Bytes(Collation);
            reply.Byte(0);
            reply.Done(0xFD, 0, 0);
        }

        #endregion

        #region Requests

        static void Batch(byte[] message, TokenWriter reply)
        {
            int pos = SkipHeaders(message);
            string sql = Encoding.Unicode.GetString(message, pos, message.Length - pos);
            Execute(sql, new Dictionary<string, object>(), reply, false);
        }

        static void Rpc(byte[] message, TokenWriter reply)
        {
            int pos = SkipHeaders(message);
            string name;
            int nameLength = BitConverter.ToUInt16(message, pos);
            pos += 2;
            if (nameLength == 0xFFFF)
            {
                int id = BitConverter.ToUInt16(message, pos);
                pos += 2;
                // Only sp_executesql is known by number; any other numbered system procedure gets
                // a name such as "#11" that is never found, whereas SQL Server runs it.
                name = id == 10 ? "sp_executesql" : "#" + id;
            }
            else
            {
                name = Encoding.Unicode.GetString(message, pos, nameLength * 2);
                pos += nameLength * 2;
            }
            pos += 2;
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            // Reading stops at a batch separator, so only the first request of a batched RPC
            // message is run, where SQL Server runs each one.
            while (pos < message.Length && message[pos] != 0xFF && message[pos] != 0x80)
            {
                int n = message[pos++];
                string pname = Encoding.Unicode.GetString(message, pos, n * 2);
                // The status byte is skipped, so an output parameter is taken as input and no
                // value is sent back for it, unlike SQL Server.
                pos += n * 2 + 1;
                args.Add(new KeyValuePair<string, object>(pname, ReadValue(message, ref pos)));
            }
            try
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                string sql;
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    sql = (string)args[0].Value;
                    string[] declared = args.Count > 1 ? Regex.Matches((string)args[1].Value, @"@\w+").Select(m => m.Value).ToArray() : new string[0];
                    for (int i = 2; i < args.Count; i++)
                        values[args[i].Key != "" ? args[i].Key : declared[i - 2]] = args[i].Value;
                }
                else
                {
                    string key = name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) ? name.Substring(4) : name;
                    Procedure proc;
                    if (!procedures.TryGetValue(key, out proc))
                        throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                    sql = proc.Body;
                    for (int i = 0; i < args.Count; i++)
                        values[args[i].Key != "" ? args[i].Key : proc.Parameters[i]] = args[i].Value;
                    // A parameter's default in CREATE PROCEDURE is not kept, so every declared
                    // parameter must be passed, where SQL Server falls back to the default.
                    foreach (string p in proc.Parameters)
                        if (!values.ContainsKey(p))
                            throw new InvalidOperationException("Procedure '" + name + "' expects parameter '" + p + "', which was not supplied.");
                }
                Execute(sql, values, reply, true);
            }
            catch (Exception ex)
            {
                reply.Error(ex.Message);
                reply.Done(0xFE, 0x0002, 0);
            }
        }

        /// <summary>
        /// TDS 7.2 and later put ALL_HEADERS first: its total length, then the headers.
        /// </summary>
        static int SkipHeaders(byte[] message)
        {
            return message.Length >= 4 ? BitConverter.ToInt32(message, 0) : 0;
        }

        static object ReadValue(byte[] m, ref int pos)
        {
            byte type = m[pos++];
            switch (type)
            {
                case 0x26:
                case 0x6D:
                    {
                        pos++;
                        int len = m[pos++];
                        byte[] raw = m.Skip(pos).Take(len).ToArray();
                        pos += len;
                        if (len == 0) return null;
                        if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(raw, 0) : BitConverter.ToDouble(raw, 0);
                        return len == 1 ? raw[0] : len == 2 ? BitConverter.ToInt16(raw, 0) : len == 4 ? BitConverter.ToInt32(raw, 0) : (object)BitConverter.ToInt64(raw, 0);
                    }
                case 0x38:
                    pos += 4;
                    return BitConverter.ToInt32(m, pos - 4);
                case 0xE7:
                case 0xEF:
                case 0xA7:
                case 0xAF:
                    {
                        int max = BitConverter.ToUInt16(m, pos);
                        pos += 2 + 5;
                        Encoding enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                        if (max == 0xFFFF)
                        {
                            ulong total = BitConverter.ToUInt64(m, pos);
                            pos += 8;
                            if (total == ulong.MaxValue) return null;
                            MemoryStream text = new MemoryStream();
                            int chunk;
                            while ((chunk = BitConverter.ToInt32(m, pos)) > 0)
                            {
                                text.Write(m, pos + 4, chunk);
                                pos += 4 + chunk;
                            }
                            pos += 4;
                            return enc.GetString(text.ToArray());
                        }
                        int len = BitConverter.ToUInt16(m, pos);
                        pos += 2;
                        if (len == 0xFFFF) return null;
                        pos += len;
                        return enc.GetString(m, pos - len, len);
                    }
                // Only int, float and character types are read; bit, decimal, money, date and
                // time, binary and GUID parameters fail here, though SQL Server accepts them.
                default:
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        /// <summary>
        /// Runs the statements with the values bound as parameters and writes every result set.
        /// </summary>
        static void Execute(string sql, Dictionary<string, object> values, TokenWriter reply, bool procedure)
        {
            lock (dbLock)
            {
                try
                {
                    using (SqliteCommand cmd = new SqliteCommand(sql, db))
                    {
                        foreach (KeyValuePair<string, object> v in values)
                            cmd.Parameters.AddWithValue(v.Key.StartsWith("@") ? v.Key : "@" + v.Key, v.Value ?? DBNull.Value);
                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            do
                            {
                                if (reader.FieldCount > 0)
                                    WriteResults(reader, reply, procedure);
                            } while (reader.NextResult());
                        }
                    }
                    if (procedure)
                    {
                        reply.Byte(0x79);
                        // The return status is always 0 here; SQL Server sends the value of the
                        // procedure's RETURN.
                        reply.Int(0);
                        reply.Done(0xFE, 0, 0);
                    }
                    else
                    {
                        reply.Done(0xFD, 0, 0);
                    }
                }
                catch (SqliteException ex)
                {
                    reply.Error(ex.Message);
                    reply.Done(procedure ? (byte)0xFE : (byte)0xFD, 0x0002, 0);
                }
            }
        }

        static void WriteResults(SqliteDataReader reader, TokenWriter reply, bool procedure)
        {
            int n = reader.FieldCount;
            bool[] isInt = new bool[n];
            reply.Byte(0x81);
            reply.UShort(n);
            for (int i = 0; i < n; i++)
            {
                // A column is an int when its declared type name contains INT and text otherwise,
                // so real, date and blob values come back as strings, where SQL Server sends each
                // with its own type.
                isInt[i] = reader.GetDataTypeName(i).ToUpperInvariant().Contains("INT");
                reply.Int(0);
                reply.UShort(0x0001);
                if (isInt[i])
                {
                    reply.Bytes(new byte[] { 0x26, 4 });
                }
                else
                {
                    reply.Byte(0xE7);
                    reply.UShort(8000);
                    reply.Bytes(Collation);
                }
                reply.BVarChar(reader.GetName(i));
            }
            long rows = 0;
            while (reader.Read())
            {
                rows++;
                reply.Byte(0xD1);
                for (int i = 0; i < n; i++)
                {
                    if (reader.IsDBNull(i))
                    {
                        if (isInt[i]) reply.Byte(0); else reply.UShort(0xFFFF);
                    }
                    else if (isInt[i])
                    {
                        reply.Byte(4);
                        // The 64-bit value is cut to 32 bits, so a value outside the int range
                        // wraps, where SQL Server would send a bigint column as eight bytes.
                        reply.Int((int)reader.GetInt64(i));
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                        reply.UShort(text.Length);
                        reply.Bytes(text);
                    }
                }
            }
            // DONE_MORE | DONE_COUNT: the row count of this result; more tokens follow.
            reply.Done(procedure ? (byte)0xFF : (byte)0xFD, 0x0011, rows);
        }

        #endregion
    }

    /// <summary>
    /// Builds a reply and sends it as tabular-result packets.
    /// </summary>
    class TokenWriter
    {
        readonly MemoryStream buffer = new MemoryStream();

        public int Length { get { return (int)buffer.Length; } }
        public byte[] ToArray() { return buffer.ToArray(); }
        public void Byte(int b) { buffer.WriteByte((byte)b); }
        public void Bytes(byte[] b) { buffer.Write(b, 0, b.Length); }
        public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
        public void UShortBE(int v) { Byte(v >> 8); Byte(v); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }

        public void BVarChar(string s)
        {
            Byte(s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        public void Done(byte token, int status, long rows)
        {
            Byte(token);
            UShort(status);
            UShort(0xC1);
            Bytes(BitConverter.GetBytes(rows));
        }

        public void Error(string message)
        {
            TokenWriter e = new TokenWriter();
            // Every error has number 50000, state 1 and severity 16, whatever went wrong; SQL
            // Server sends the error's own number, state and class.
            e.Int(50000);
            e.Byte(1);
            e.Byte(16);
            e.UShort(message.Length);
            e.Bytes(Encoding.Unicode.GetBytes(message));
            e.BVarChar("stand-in");
            e.BVarChar("");
            e.Int(1);
            Byte(0xAA);
            UShort(e.Length);
            Bytes(e.ToArray());
        }

        public void Send(Stream s)
        {
            byte[] data = ToArray();
            int offset = 0;
            do
            {
                int size = Math.Min(4088, data.Length - offset);
                bool last = offset + size == data.Length;
                s.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, 1, 0 }, 0, 8);
                s.Write(data, offset, size);
                offset += size;
            } while (offset < data.Length);
            s.Flush();
        }
    }
}
