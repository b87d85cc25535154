/*
 * Holds one row of the [T2 Documenti] table and loads it by IdDoc with Dapper. Dapper fills the
 * properties from the columns of SELECT * by matching names. A missing row produces an instance
 * holding only default values rather than null. In the shown code, UpsApi.CreaJson reads
 * IdCantiere, PesoTotale and Idanag from it.
 */
using CorrieriLibCOM.Dinamico;
using Dapper;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace CorrieriLibCOM.Dinamico
{
    public class T2Documenti
    {
        /// <summary>
        /// This is the key that Leggi filters on; a new instance created for a missing row has
        /// Guid.Empty here.
        /// </summary>
        public Guid IdDoc { get; set; }
        public int Ndoc { get; set; }
        public string TipoDoc { get; set; }
        public DateTime DataDoc { get; set; }
        public int Anno { get; set; }
        /// <summary>
        /// CreaJson writes this value to the log under the label "Vettore".
        /// </summary>
        public int Idanag { get; set; }

        // Campi opzionali
        public int? IdSede { get; set; }
        /// <summary>
        /// Every property declared as nullable here accepts a NULL column. The non-nullable value
        /// types below expect the column to always hold a value.
        /// </summary>
        public int? IdVt { get; set; }
        public string CodAg { get; set; }
        public int? IdBanca { get; set; }
        public string CodPag { get; set; }
        public string CodDiv { get; set; }
        public decimal Cambio { get; set; }
        public byte Stato { get; set; }
        public string CodVettore { get; set; }
        public string CodMag { get; set; }
        public string CausMag { get; set; }
        public int? IdMag { get; set; }
        public Guid? IdMov { get; set; }
        public Guid? IdFattura { get; set; }
        public string CausVendita { get; set; }
        public string Aspetto { get; set; }
        public string Porto { get; set; }
        public int? Ncolli { get; set; }
        /// <summary>
        /// CreaJson turns this into the package weight text with the invariant culture. A null
        /// value becomes an empty string.
        /// </summary>
        public double? PesoTotale { get; set; }
        public double? PesoNetto { get; set; }
        public string Note { get; set; }
        public string CodListino { get; set; }
        public string ScontiDoc { get; set; }
        public decimal? Spese1 { get; set; }
        public decimal? Spese2 { get; set; }
        public decimal? Spese3 { get; set; }
        public string Cispese1 { get; set; }
        public string Cispese2 { get; set; }
        public string Cispese3 { get; set; }
        public string RifAccorp { get; set; }
        public decimal? TotImp { get; set; }
        public decimal? TotNi { get; set; }
        public decimal? TotEs { get; set; }
        public decimal? TotIva { get; set; }
        public decimal? TotDoc { get; set; }
        public DateTime? DataSped { get; set; }
        public DateTime? DataTrasm { get; set; }
        public int? IdMassivo { get; set; }
        public decimal? ScontiValore { get; set; }
        public decimal? TotProvv { get; set; }
        /// <summary>
        /// CreaJson casts this to int before loading the site. If it is null, for example on the
        /// empty instance returned for a missing row, the cast throws InvalidOperationException,
        /// and UpsCom reports that as an "ERRORE: " string.
        /// </summary>
        public int? IdCantiere { get; set; }
        public string SiglaPreparatore { get; set; }
        public string NoteSped { get; set; }
        public string CodAgSub { get; set; }
        public int? IdCommessa { get; set; }
        public bool Autofattura { get; set; }
        public string Libero1 { get; set; }
        public string Libero2 { get; set; }
        public double? Libero3 { get; set; }
        public double? Libero4 { get; set; }
        public DateTime? Libero5 { get; set; }
        public DateTime? Libero6 { get; set; }
        public int? IdDocDinamico { get; set; }
        public int? IdDocDinamicoSt { get; set; }
        public string ZendarenCausMag { get; set; }
        public string NotaIntento { get; set; }
        public decimal RitImponibile { get; set; }
        public decimal RitNonImponibile { get; set; }
        public double RitPercRit { get; set; }
        public double RitPercAbbat { get; set; }
        public double RitPercEnas { get; set; }
        public decimal RitImpRit { get; set; }
        public decimal RitImpEnas { get; set; }
        public int? IdVt2 { get; set; }
        public bool Ddtsospeso { get; set; }
        public byte Rev { get; set; }
        public int? RitAnnoComp { get; set; }
        public int? RitTrimestreComp { get; set; }
        public string NsBanca { get; set; }
        public string Suffisso { get; set; }
        public DateTime? DataEsportato { get; set; }
        public int IdAnagFatturazione { get; set; }
        public decimal TotIvaSplitPayment { get; set; }
        /// <summary>
        /// The trailing comments mark these two bits as nullable in the database, which is why they
        /// are bool? while the other flags are bool.
        /// </summary>
        public bool? StatoConferma { get; set; } // Nullable in DB
        public bool? Spese3Auto { get; set; }   // Nullable in DB
        public int? Nbancali { get; set; }
        public string CodMagColl { get; set; }
        public bool OmettiDa730 { get; set; }
        public string UtenteCreazione { get; set; }
        public DateTime DataCreazione { get; set; }
        public string UtenteModifica { get; set; }
        public DateTime? DataModifica { get; set; }
        public double? PesoVolume { get; set; }
        public DateTime? DataInvioMail { get; set; }
        /// <summary>
        /// Mapped as a raw byte array. Nothing in the shown code reads or writes it.
        /// </summary>
        public byte[] Versione { get; set; }
        public DateTime? DataProvvigioni { get; set; }
        public DateTime? DataCalcoloProvv { get; set; }
        public DateTime? DataScadenze { get; set; }
        public DateTime? DataCalcoloScad { get; set; }
        public int? IdCodaFe { get; set; }
        public int? IdSdiFe { get; set; }
        public string NomeFileFe { get; set; }
        public int? StatoFe { get; set; }
        public int? StatoConsFe { get; set; }
        public string UltimoErroreFe { get; set; }
        public string NoteStatoFe { get; set; }
        public string NoteStatoConsFe { get; set; }
        public DateTime? DataIva { get; set; }
        public DateTime? DataCalcoloIva { get; set; }
        public DateTime? DataStatoFe { get; set; }
        public string NoteVettore { get; set; }
        public bool NoDichIntento { get; set; }
        public string MaggDoc { get; set; }
        public decimal? MaggValore { get; set; }
        public decimal? TotMerce { get; set; }
        public string CodTracking { get; set; }
        public string CausaliFe { get; set; }
        public double? ProvvigioniTestata { get; set; }
        public decimal? ScontoMaggiorazioneFe { get; set; }
        public decimal? TotDovuto { get; set; }
        public bool Libero7 { get; set; }
        public bool Libero8 { get; set; }

        /// <summary>
        /// Opens a new connection for each call; Dapper opens the closed connection and the using
        /// block disposes it. FirstOrDefault keeps only the first row returned.
        /// </summary>
        public static T2Documenti Leggi(Guid idDoc, string connectionString)
        {
            using (var con = new SqlConnection(connectionString))
            {
                string query = "SELECT * FROM [T2 Documenti] WHERE IdDoc = @idDoc";
                // The anonymous object's member idDoc binds to the @idDoc parameter by name, so
                // the GUID is sent as a parameter rather than spliced into the SQL text.
                var doc = con.Query<T2Documenti>(query, new { idDoc }).FirstOrDefault();

                // Se non trova nulla, restituisce un oggetto vuoto per non rompere il codice
                return doc ?? new T2Documenti();
            }
        }
    }
}
