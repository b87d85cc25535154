// Stand-in del SQL Server del gestionale, che su queste macchine non c'è.
// Un piccolo server TDS (MS-TDS 7.4) su 127.0.0.1 che passa le istruzioni SQL, così come
// arrivano, a un database SQLite in memoria condiviso da tutte le connessioni. Parla quanto
// basta a System.Data.SqlClient: PRELOGIN senza cifratura, LOGIN7, SQLBatch e RPC
// sp_executesql; i risultati tornano come COLMETADATA, ROW e DONE, gli errori come ERROR.
// Gli uniqueidentifier sono salvati come testo minuscolo ("d"), così un parametro Guid trova
// la riga salvata con lo stesso id.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

/// <summary>
/// Accepts TCP connections on the loopback port, one background thread each, rebuilds each TDS
/// message from its packets, answers it according to the message type and writes the reply back in
/// packets of at most 4096 bytes. All connections share one in-memory SQLite database, filled from
/// the given SQL files, and statements run one at a time under a lock on it. Unlike SQL Server,
/// nothing is encrypted, every login succeeds and statements are run by SQLite, so only SQL that
/// SQLite accepts works.
/// </summary>
static class TdsServer
{
    const int DimensionePacchetto = 4096;
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static SqliteConnection db;

    public static void Avvia(int porta, string[] fileSql)
    {
        db = new SqliteConnection("Data Source=:memory:");
        db.Open();
        foreach (var file in fileSql)
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = File.ReadAllText(file);
            cmd.ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, porta);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in su 127.0.0.1:{porta}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Servi(client)) { IsBackground = true }.Start();
        }
    }

    static void Servi(TcpClient client)
    {
        using (client)
        using (var rete = client.GetStream())
        {
            try
            {
                while (true)
                {
                    var (tipo, dati) = LeggiMessaggio(rete);
                    byte[] risposta = tipo switch
                    {
                        0x12 => Prelogin(),
                        0x10 => Login(),
                        0x01 => Esegui(Encoding.Unicode.GetString(dati, BitConverter.ToInt32(dati, 0), dati.Length - BitConverter.ToInt32(dati, 0)), null),
                        0x03 => Rpc(dati),
                        // ATTENTION: non c'è niente da interrompere, si conferma soltanto.
                        0x06 => Token(w => Done(w, 0xFD, 0x20, 0, 0)),
                        _ => Token(w => { Errore(w, $"Pacchetto TDS 0x{tipo:X2} non gestito"); Done(w, 0xFD, 0x02, 0, 0); })
                    };
                    Scrivi(rete, risposta);
                }
            }
            catch (Exception e) when (e is IOException || e is EndOfStreamException)
            {
                // connessione chiusa dal client
            }
        }
    }

    // Un messaggio può arrivare in più pacchetti: l'ultimo ha il bit EOM nello stato. Il bit di
    // reset della connessione (pool) non cambia niente qui.
    static (byte, byte[]) LeggiMessaggio(Stream rete)
    {
        var dati = new MemoryStream();
        var intestazione = new byte[8];
        byte tipo;
        do
        {
            rete.ReadExactly(intestazione);
            tipo = intestazione[0];
            var corpo = new byte[((intestazione[2] << 8) | intestazione[3]) - 8];
            rete.ReadExactly(corpo);
            dati.Write(corpo);
        } while ((intestazione[1] & 0x01) == 0);
        return (tipo, dati.ToArray());
    }

    static void Scrivi(Stream rete, byte[] risposta)
    {
        int spazio = DimensionePacchetto - 8;
        byte numero = 1;
        for (int inizio = 0; inizio == 0 || inizio < risposta.Length; inizio += spazio)
        {
            int lunghezza = Math.Min(spazio, risposta.Length - inizio);
            bool ultimo = inizio + lunghezza >= risposta.Length;
            int totale = lunghezza + 8;
            rete.Write(new byte[] { 0x04, (byte)(ultimo ? 1 : 0), (byte)(totale >> 8), (byte)totale, 0, 0, numero++, 0 });
            rete.Write(risposta, inizio, lunghezza);
        }
        rete.Flush();
    }

    static byte[] Token(Action<BinaryWriter> scrivi)
    {
        var ms = new MemoryStream();
        scrivi(new BinaryWriter(ms));
        return ms.ToArray();
    }

    static byte[] Prelogin()
    {
        // Opzioni: VERSION, ENCRYPTION (ENCRYPT_NOT_SUP), INSTOPT, MARS (spento), terminatore.
        var opzioni = new (byte, byte[])[]
        {
            (0x00, new byte[] { 16, 0, 0, 0, 0, 0 }),
            (0x01, new byte[] { 0x02 }),
            (0x02, new byte[] { 0x00 }),
            (0x04, new byte[] { 0x00 }),
        };
        return Token(w =>
        {
            int offset = opzioni.Length * 5 + 1;
            foreach (var (codice, valore) in opzioni)
            {
                w.Write(codice);
                w.Write(new byte[] { (byte)(offset >> 8), (byte)offset, 0, (byte)valore.Length });
                offset += valore.Length;
            }
            w.Write((byte)0xFF);
            foreach (var (_, valore) in opzioni)
                w.Write(valore);
        });
    }

    static byte[] Login()
    {
        // Qualunque utente è accettato: database, collation, dimensione pacchetto, LOGINACK, DONE.
        return Token(w =>
        {
            // The LOGIN7 body is never read, so the reported database is always Dinamico and the
            // packet size always 4096, whatever the client asked for, whereas SQL Server switches
            // to the database the client requested.
            EnvChange(w, 1, BVarchar("Dinamico"), BVarchar("master"));
            EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
            EnvChange(w, 4, BVarchar(DimensionePacchetto.ToString()), BVarchar(DimensionePacchetto.ToString()));
            var nome = BVarchar("Stand-in SQL Server");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + nome.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write(nome);
            w.Write(new byte[] { 16, 0, 0, 0 });
            Done(w, 0xFD, 0, 0, 0);
        });
    }

    static byte[] Rpc(byte[] dati)
    {
        int p = BitConverter.ToInt32(dati, 0);
        ushort lunghezzaNome = BitConverter.ToUInt16(dati, p);
        p += 2;
        if (lunghezzaNome != 0xFFFF || BitConverter.ToUInt16(dati, p) != 10)
            return Token(w => { Errore(w, "Solo sp_executesql è gestita"); Done(w, 0xFE, 0x02, 0, 0); });
        p += 2 + 2; // ProcID, OptionFlags
        var parametri = new List<(string, object)>();
        try
        {
            while (p < dati.Length)
            {
                string nome = Encoding.Unicode.GetString(dati, p + 1, dati[p] * 2);
                p += 1 + dati[p] * 2 + 1; // nome, StatusFlags
                parametri.Add((nome, LeggiValore(dati, ref p)));
            }
        }
        catch (Exception e)
        {
            return Token(w => { Errore(w, e.Message); Done(w, 0xFE, 0x02, 0, 0); });
        }
        // Il primo è l'istruzione, il secondo la dichiarazione dei parametri.
        return Esegui((string)parametri[0].Item2, parametri.Skip(2).ToList());
    }

    static object LeggiValore(byte[] d, ref int p)
    {
        byte tipo = d[p++];
        if (tipo == 0xE7)
        {
            ushort massimo = BitConverter.ToUInt16(d, p);
            p += 2 + 5; // lunghezza massima, collation
            if (massimo != 0xFFFF)
            {
                ushort lunghezza = BitConverter.ToUInt16(d, p);
                p += 2;
                if (lunghezza == 0xFFFF)
                    return DBNull.Value;
                p += lunghezza;
                return Encoding.Unicode.GetString(d, p - lunghezza, lunghezza);
            }
            // nvarchar(max): PLP, a pezzi fino a un pezzo di lunghezza zero
            ulong totale = BitConverter.ToUInt64(d, p);
            p += 8;
            if (totale == ulong.MaxValue)
                return DBNull.Value;
            var testo = new MemoryStream();
            for (int pezzo = BitConverter.ToInt32(d, p); pezzo != 0; pezzo = BitConverter.ToInt32(d, p))
            {
                testo.Write(d, p + 4, pezzo);
                p += 4 + pezzo;
            }
            p += 4;
            return Encoding.Unicode.GetString(testo.ToArray());
        }
        p++; // lunghezza massima
        int n = d[p++];
        p += n;
        if (n == 0)
            return DBNull.Value;
        int i = p - n;
        return (tipo, n) switch
        {
            (0x26, 1) => d[i],
            (0x26, 2) => BitConverter.ToInt16(d, i),
            (0x26, 4) => BitConverter.ToInt32(d, i),
            (0x26, 8) => BitConverter.ToInt64(d, i),
            (0x68, _) => d[i] != 0,
            (0x6D, 4) => BitConverter.ToSingle(d, i),
            (0x6D, 8) => BitConverter.ToDouble(d, i),
            (0x24, 16) => new Guid(new ReadOnlySpan<byte>(d, i, 16)).ToString(),
            _ => throw new NotSupportedException($"Tipo di parametro TDS 0x{tipo:X2} non gestito"),
        };
    }

    static byte[] Esegui(string sql, List<(string, object)> parametri)
    {
        bool rpc = parametri != null;
        byte tokenDone = (byte)(rpc ? 0xFF : 0xFD);
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        ushort statoFinale = 0;
        try
        {
            lock (db)
            {
                using var cmd = db.CreateCommand();
                cmd.CommandText = sql;
                foreach (var (nome, valore) in parametri ?? new List<(string, object)>())
                    cmd.Parameters.AddWithValue(nome, valore);
                using var reader = cmd.ExecuteReader();
                do
                {
                    if (reader.FieldCount > 0)
                        Risultato(w, reader, tokenDone);
                } while (reader.NextResult());
                int righe = reader.RecordsAffected;
                Done(w, tokenDone, (ushort)((righe >= 0 ? 0x10 : 0) | (rpc ? 0x01 : 0)), 0xC3, Math.Max(righe, 0));
            }
        }
        catch (Exception e)
        {
            ms.SetLength(0);
            Errore(w, e.Message);
            statoFinale = 0x02;
            if (!rpc)
                Done(w, 0xFD, statoFinale, 0, 0);
        }
        if (rpc)
        {
            w.Write((byte)0x79); // RETURNSTATUS
            w.Write(0);
            Done(w, 0xFE, statoFinale, 0, 0);
        }
        return ms.ToArray();
    }

    static void Risultato(BinaryWriter w, SqliteDataReader reader, byte tokenDone)
    {
        bool riga = reader.Read();
        var tipi = new (byte tipo, byte lunghezza)[reader.FieldCount];
        w.Write((byte)0x81); // COLMETADATA
        w.Write((ushort)reader.FieldCount);
        for (int c = 0; c < reader.FieldCount; c++)
        {
            // Il tipo dichiarato nello schema; per un'espressione senza righe vale nvarchar.
            string dichiarato = "NVARCHAR";
            try { dichiarato = reader.GetDataTypeName(c); } catch (InvalidOperationException) { }
            tipi[c] = dichiarato.Split('(')[0].Trim().ToUpperInvariant() switch
            {
                "INT" => (0x26, 4),
                "SMALLINT" => (0x26, 2),
                "TINYINT" => (0x26, 1),
                "BIGINT" or "INTEGER" => (0x26, 8),
                "BIT" => (0x68, 1),
                "FLOAT" or "REAL" => (0x6D, 8),
                "UNIQUEIDENTIFIER" => (0x24, 16),
                _ => (0xE7, 0),
            };
            // Every column is announced as nullable, and every text column as nvarchar(8000),
            // whatever the table declares, unlike SQL Server, which reports each column's real
            // nullability and length.
            w.Write(0u); // UserType
            w.Write((ushort)0x0001); // nullable
            w.Write(tipi[c].tipo);
            if (tipi[c].tipo == 0xE7)
            {
                w.Write((ushort)8000);
                w.Write(Collation);
            }
            else
                w.Write(tipi[c].lunghezza);
            w.Write(BVarchar(reader.GetName(c)));
        }
        int conteggio = 0;
        for (; riga; riga = reader.Read(), conteggio++)
        {
            w.Write((byte)0xD1); // ROW
            for (int c = 0; c < reader.FieldCount; c++)
                Valore(w, tipi[c], reader.GetValue(c));
        }
        Done(w, tokenDone, 0x11, 0xC1, conteggio);
    }

    static void Valore(BinaryWriter w, (byte tipo, byte lunghezza) t, object v)
    {
        if (v is DBNull)
        {
            if (t.tipo == 0xE7)
                w.Write((ushort)0xFFFF);
            else
                w.Write((byte)0);
            return;
        }
        if (t.tipo == 0xE7)
        {
            var testo = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
            w.Write((ushort)testo.Length);
            w.Write(testo);
            return;
        }
        w.Write(t.lunghezza);
        switch (t.tipo, t.lunghezza)
        {
            case (0x26, 1): w.Write(Convert.ToByte(v)); break;
            case (0x26, 2): w.Write(Convert.ToInt16(v)); break;
            case (0x26, 4): w.Write(Convert.ToInt32(v)); break;
            case (0x26, 8): w.Write(Convert.ToInt64(v)); break;
            case (0x68, _): w.Write(Convert.ToBoolean(v)); break;
            case (0x6D, _): w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); break;
            case (0x24, _): w.Write(Guid.Parse(v.ToString()).ToByteArray()); break;
        }
    }

    static void Done(BinaryWriter w, byte token, ushort stato, ushort comando, long righe)
    {
        w.Write(token);
        w.Write(stato);
        w.Write(comando);
        w.Write(righe);
    }

    static void Errore(BinaryWriter w, string messaggio)
    {
        if (messaggio.Length > 4000)
            messaggio = messaggio.Substring(0, 4000);
        var corpo = new MemoryStream();
        var c = new BinaryWriter(corpo);
        c.Write(50000); // numero
        c.Write((byte)1); // stato
        c.Write((byte)16); // classe: errore dell'utente
        c.Write((ushort)messaggio.Length);
        c.Write(Encoding.Unicode.GetBytes(messaggio));
        c.Write(BVarchar("stand-in"));
        c.Write(BVarchar(""));
        c.Write(1); // riga
        w.Write((byte)0xAA);
        w.Write((ushort)corpo.Length);
        w.Write(corpo.ToArray());
    }

    static void EnvChange(BinaryWriter w, byte tipo, byte[] nuovo, byte[] vecchio)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + nuovo.Length + vecchio.Length));
        w.Write(tipo);
        w.Write(nuovo);
        w.Write(vecchio);
    }

    static byte[] BVarchar(string s)
    {
        return new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
    }
}
