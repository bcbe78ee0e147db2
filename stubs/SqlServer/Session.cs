// Part of the SQL Server stand-in: one client connection speaking TDS 7.4. It answers PRELOGIN
// (no encryption), LOGIN7, SQL batches and sp_executesql RPC calls, and attention signals.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

class Session
{
    const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Reply = 0x04;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly Func<string, Catalog> openCatalog;
    Catalog catalog;
    int packetSize = 4096;

    public Session(TcpClient client, Func<string, Catalog> openCatalog)
    {
        this.client = client;
        stream = client.GetStream();
        this.openCatalog = openCatalog;
    }

    public void Run()
    {
        try
        {
            for (var (type, message) = ReadMessage(); message != null; (type, message) = ReadMessage())
            {
                byte[] reply;
                try
                {
                    reply = Build(w => Answer(w, type, message));
                }
                catch (Exception e) when (type == SqlBatch || type == Rpc)
                {
                    reply = Build(w =>
                    {
                        WriteError(w, e.Message);
                        WriteDone(w, DoneToken, DoneError, 0, 0);
                    });
                }
                Send(reply);
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            client.Close();
        }
    }

    void Answer(BinaryWriter w, byte type, byte[] message)
    {
        // An attention is acknowledged at once and cancels nothing, because here a batch has
        // already run to its end before the next message is read; SQL Server stops the batch that
        // is running.
        if (type == PreLogin) WritePreLogin(w);
        else if (type == Login7) WriteLogin(w, message);
        else if (type == Attention) WriteDone(w, DoneToken, DoneAttention, 0, 0);
        else if (type == SqlBatch)
            WriteResults(w, Encoding.Unicode.GetString(message, Headers(message), message.Length - Headers(message)), new Dictionary<string, object>(), false);
        else if (type == Rpc)
            ExecuteRpc(w, message);
    }

    // Reads packets up to the one marked end of message; the reset flag of pooled connections
    // needs nothing here, since a session keeps no state between batches.
    (byte, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        byte type = 0, status = 0;
        while ((status & 0x01) == 0)
        {
            byte[] header = ReadExactly(8);
            if (header == null)
                return (0, null);
            type = header[0];
            status = header[1];
            message.Write(ReadExactly(BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8));
        }
        return (type, message.ToArray());
    }

    byte[] ReadExactly(int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0)
                return null;
        return buffer;
    }

    void Send(byte[] data)
    {
        int offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(packetSize - 8, data.Length - offset);
            var header = new byte[8];
            header[0] = Reply;
            header[1] = (byte)(offset + length == data.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(2), (ushort)(length + 8));
            header[6] = packetId++;
            stream.Write(header);
            stream.Write(data, offset, length);
            offset += length;
        } while (offset < data.Length);
    }

    static void WritePreLogin(BinaryWriter w)
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT (instance matched), MARS (off).
        byte[][] values = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
        byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
        int offset = tokens.Length * 5 + 1;
        for (int i = 0; i < tokens.Length; i++)
        {
            w.Write(tokens[i]);
            WriteBigEndian(w, (ushort)offset);
            WriteBigEndian(w, (ushort)values[i].Length);
            offset += values[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (byte[] value in values)
            w.Write(value);
    }

    /// <summary>
    /// Any user name and password are accepted, and a database name with no catalog yet opens a new
    /// one. SQL Server checks the login and refuses a database that does not exist.
    /// </summary>
    void WriteLogin(BinaryWriter w, byte[] login)
    {
        int requestedSize = BitConverter.ToInt32(login, 8);
        string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
        if (database == "")
            database = "master";
        catalog = openCatalog(database);

        WriteEnvChange(w, 1, BVarChar(database), BVarChar(""));
        WriteEnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });

        WriteToken(w, 0xAD, Build(ack =>
        {
            ack.Write((byte)1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.Write(BVarChar("SQL Server stand-in"));
            ack.Write(new byte[] { 11, 0, 0, 0 });
        }));

        if (requestedSize >= 512)
            packetSize = requestedSize;
        WriteEnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar("4096"));
        WriteDone(w, DoneToken, 0, 0, 0);
    }

    void ExecuteRpc(BinaryWriter w, byte[] message)
    {
        var r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
        r.BaseStream.Position = Headers(message);
        int nameLength = r.ReadUInt16();
        // A procedure is named, or numbered after the marker 0xFFFF; number 10 is sp_executesql.
        string procedure = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        if (procedure == "#10")
            procedure = "sp_executesql";
        r.ReadUInt16();
        // Only sp_executesql runs here and every other name gets this error, while SQL Server runs
        // any stored procedure that exists.
        if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new InvalidOperationException("Could not find stored procedure '" + procedure + "'.");

        string statement = null, declarations = "";
        var parameters = new Dictionary<string, object>();
        for (int index = 0; r.BaseStream.Position < message.Length; index++)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            byte status = r.ReadByte();
            object value = ReadValue(r);
            if (index == 0) statement = (string)value;
            else if (index == 1) declarations = (string)value;
            else if ((status & 0x02) != 0)
                throw new InvalidOperationException("The parameterized query '(" + declarations + ")" + statement + "' expects the parameter '" + name + "', which was not supplied.");
            else parameters[name] = value;
        }
        WriteResults(w, statement, parameters, true);
    }

    // Reads one TYPE_INFO and its value; null for NULL.
    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x1F: // NULL
                return null;
            case 0x26: // INTN
            case 0x68: // BITN
            case 0x6D: // FLTN
                r.ReadByte();
                byte[] bytes = r.ReadBytes(r.ReadByte());
                if (bytes.Length == 0) return null;
                if (type == 0x68) return bytes[0] != 0;
                if (type == 0x6D) return bytes.Length == 4 ? BitConverter.ToSingle(bytes) : BitConverter.ToDouble(bytes);
                return bytes.Length switch { 1 => bytes[0], 2 => BitConverter.ToInt16(bytes), 4 => BitConverter.ToInt32(bytes), _ => (object)BitConverter.ToInt64(bytes) };
            case 0xE7: // NVARCHAR
            case 0xA7: // VARCHAR
            case 0xA5: // VARBINARY
            case 0xAD: // BINARY
                bool plp = r.ReadUInt16() == 0xFFFF;
                if (type == 0xE7 || type == 0xA7)
                    r.ReadBytes(5);
                byte[] data = plp ? ReadPlp(r) : ReadShortLength(r);
                if (data == null || type == 0xA5 || type == 0xAD) return data;
                return type == 0xE7 ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            // Parameters of other types, such as datetime or decimal, are refused here, though SQL
            // Server accepts them.
            default:
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
        }
    }

    static byte[] ReadShortLength(BinaryReader r)
    {
        ushort length = r.ReadUInt16();
        return length == 0xFFFF ? null : r.ReadBytes(length);
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue)
            return null;
        var data = new MemoryStream();
        for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32())
            data.Write(r.ReadBytes(chunk));
        return data.ToArray();
    }

    // Each result set as COLMETADATA and ROW tokens, then a DONE token with the rows changed.
    void WriteResults(BinaryWriter w, string sql, Dictionary<string, object> parameters, bool inProcedure)
    {
        var results = catalog.Execute(sql, parameters, out int recordsAffected);
        foreach (var result in results)
        {
            var kinds = new char[result.Names.Length];
            w.Write((byte)0x81);
            w.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                kinds[i] = ColumnKind(result.DeclaredTypes[i], result.Rows.Select(row => row[i]).FirstOrDefault(value => value is not DBNull));
                w.Write(0);
                w.Write((ushort)0x0001);
                switch (kinds[i])
                {
                    case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                    case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                    case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                    case 's': w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Collation); break;
                    default: w.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
                }
                w.Write(BVarChar(result.Names[i]));
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                    WriteValue(w, kinds[i], row[i]);
            }
            WriteDone(w, inProcedure ? DoneInProcToken : DoneToken, DoneMore | DoneCount, 0xC1, result.Rows.Count);
        }
        if (inProcedure)
        {
            w.Write((byte)0x79);
            w.Write(0);
        }
        WriteDone(w, inProcedure ? DoneProcToken : DoneToken, recordsAffected >= 0 ? DoneCount : (ushort)0, 0xC3, Math.Max(recordsAffected, 0));
    }

    // The SQL Server type of a column: int, bigint, float, nvarchar(max) or varbinary(max), from its
    // declared type, or else from its first value that is not NULL.
    static char ColumnKind(string declared, object value)
    {
        switch (declared)
        {
            case "int": case "smallint": case "tinyint": return 'i';
            case "bigint": return 'l';
            case "float": case "real": return 'f';
            case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": return 's';
            case "varbinary": case "binary": case "image": return 'b';
        }
        return value switch { long => 'l', double => 'f', byte[] => 'b', _ => 's' };
    }

    static void WriteValue(BinaryWriter w, char kind, object value)
    {
        if (value is DBNull)
        {
            if (kind == 's' || kind == 'b') w.Write(ulong.MaxValue);
            else w.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(value)); return;
            case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(value)); return;
            case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(value)); return;
        }
        byte[] data = value as byte[] ?? (kind == 's' ? Encoding.Unicode : Encoding.UTF8).GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        w.Write((ulong)data.Length);
        if (data.Length > 0)
        {
            w.Write(data.Length);
            w.Write(data);
        }
        w.Write(0);
    }

    static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    /// <summary>
    /// Every error goes out as number 50000, state 1, severity 16, whatever its cause, whereas SQL
    /// Server sends a number and severity that fit the error.
    /// </summary>
    static void WriteError(BinaryWriter w, string text)
    {
        WriteToken(w, 0xAA, Build(error =>
        {
            error.Write(50000);
            error.Write((byte)1);
            error.Write((byte)16);
            error.Write((ushort)text.Length);
            error.Write(Encoding.Unicode.GetBytes(text));
            error.Write(BVarChar("SqlServer"));
            error.Write(BVarChar(""));
            error.Write(1);
        }));
    }

    static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        WriteToken(w, 0xE3, new[] { type }.Concat(newValue).Concat(oldValue).ToArray());
    }

    static void WriteToken(BinaryWriter w, byte token, byte[] body)
    {
        w.Write(token);
        w.Write((ushort)body.Length);
        w.Write(body);
    }

    static void WriteBigEndian(BinaryWriter w, ushort value)
    {
        w.Write((byte)(value >> 8));
        w.Write((byte)value);
    }

    // The bytes that write puts out, for a reply or the body of a token.
    static byte[] Build(Action<BinaryWriter> write)
    {
        var stream = new MemoryStream();
        write(new BinaryWriter(stream, Encoding.Unicode));
        return stream.ToArray();
    }

    // A SQL batch or RPC request starts with ALL_HEADERS, whose first four bytes give its length.
    static int Headers(byte[] message) => BitConverter.ToInt32(message, 0);

    static byte[] BVarChar(string text) => new[] { (byte)text.Length }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();
}
