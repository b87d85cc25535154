/*
 * Writes test rows into the management tables through SqlConnection and Dapper, opening one new
 * connection per statement. Every id and document number comes from one shared counter, so tests
 * running side by side never collide on keys.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Dapper;

namespace CorrieriLibCOM.Tests
{
    /// <summary>
    /// Righe di prova scritte con SqlConnection e parametri nelle tabelle del gestionale; ogni
    /// test usa id suoi, così i test non si pestano i piedi sullo stesso database.
    /// </summary>
    internal static class Dati
    {
        /// <summary>
        /// Starts at 1000, so the first id handed out is 1001. Interlocked gives distinct values
        /// even when calls run at the same time.
        /// </summary>
        private static int ultimoId = 1000;
        /// <summary>
        /// Once set, Azienda does nothing more, so the fixed IdAzienda 1 row is inserted once per
        /// process however many tests call it.
        /// </summary>
        private static bool aziendaScritta;

        public static int NuovoId() => Interlocked.Increment(ref ultimoId);

        public static void Esegui(string sql, object parametri)
        {
            // Dapper binds the anonymous object's properties to the @ names. Given an array of
            // such objects, it runs the statement once per element.
            using (var connection = new SqlConnection(Ambiente.ConnectionString))
                connection.Execute(sql, parametri);
        }

        /// <summary>La riga unica di [Dati Azienda], scritta una volta sola.</summary>
        public static void Azienda()
        {
            if (aziendaScritta)
                return;
            Esegui("INSERT INTO [Dati Azienda] (IdAzienda, RagioneSociale, PartitaIva, NumeroTelefono, NumeroFax, Indirizzo, CAP, [Località], Prov) " +
                   "VALUES (@IdAzienda, @RagioneSociale, @PartitaIva, @NumeroTelefono, @NumeroFax, @Indirizzo, @CAP, @Località, @Prov)",
                   new { IdAzienda = 1, RagioneSociale = "Rossi Forniture Srl", PartitaIva = "01234567890", NumeroTelefono = "0421 123456", NumeroFax = "0421 654321", Indirizzo = "Via Roma 1", CAP = "30027", Località = "San Donà di Piave", Prov = "VE" });
            aziendaScritta = true;
        }

        public static int Cliente(string nazione, string telefono = "0422 111222")
        {
            int id = NuovoId();
            // NomeBreve is Cliente followed by the id, the same text the CreaJson tests compare
            // names with.
            Esegui("INSERT INTO [T0 Anagrafica] (IdAnag, NomeBreve, Indirizzo, Cap, [Località], Provincia, Nazione, NumeroTelefono) " +
                   "VALUES (@id, @NomeBreve, @Indirizzo, @Cap, @Località, @Provincia, @nazione, @telefono)",
                   new { id, NomeBreve = "Cliente " + id, Indirizzo = "Via Verdi 5", Cap = "31100", Località = "Treviso", Provincia = "TV", nazione, telefono });
            return id;
        }

        public static void Contatto(int idAnag, string telefono, bool avvisoCorriere)
        {
            Esegui("INSERT INTO [T0 Anagrafica Contatti] (IdContatto, IdAnag, Telefono1, AvvisoCorriere) VALUES (@id, @idAnag, @telefono, @avvisoCorriere)",
                   new { id = NuovoId(), idAnag, telefono, avvisoCorriere });
        }

        public static int Cantiere(int idAnag, string nazione, string cap = "80100")
        {
            int id = NuovoId();
            Esegui("INSERT INTO [TP_01_Cantieri] (IdCantiere, IdAnag, Descrizione, Indirizzo, CAP, Loc, Provincia, CodNazione) " +
                   "VALUES (@id, @idAnag, @Descrizione, @Indirizzo, @cap, @Loc, @Provincia, @nazione)",
                   new { id, idAnag, Descrizione = "Cantiere " + id, Indirizzo = "Via del Porto 9", cap, Loc = "Napoli", Provincia = "NA", nazione });
            return id;
        }

        /// <summary>
        /// Ndoc draws from the same counter as the ids, so it never repeats any other value from
        /// this class. A null site, package count or weight is stored as NULL.
        /// </summary>
        public static Guid Documento(string tipoDoc, int idAnag, int? idCantiere, int? ncolli, double? pesoTotale, string note = "Ricambi")
        {
            var idDoc = Guid.NewGuid();
            Esegui("INSERT INTO [T2 Documenti] (IdDoc, Ndoc, TipoDoc, Idanag, IdCantiere, Ncolli, PesoTotale, Note) " +
                   "VALUES (@idDoc, @Ndoc, @tipoDoc, @idAnag, @idCantiere, @ncolli, @pesoTotale, @note)",
                   new { idDoc, Ndoc = NuovoId(), tipoDoc, idAnag, idCantiere, ncolli, pesoTotale, note });
            return idDoc;
        }
    }
}
