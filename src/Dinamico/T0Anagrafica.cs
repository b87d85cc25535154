/*
 * Reads one record of the [T0 Anagrafica] table, chosen by its IdAnag key, into a T0Anagrafica
 * object through Dapper on SQL Server. The class holds one public property per column, filled by
 * name. Leggi opens a new connection for each call, runs a parameterized query and returns the
 * first matching row. When no row matches it returns an empty object instead of null, so callers
 * get a usable instance in every case and must inspect its fields to tell a miss from a hit. Calls
 * are independent and share no state.
 */
using Dapper;
using System;
using System.Linq;
using System.Data.SqlClient;

namespace CorrieriLibCOM.Dinamico
{
    /// <summary>
    /// Properties are matched to columns by name, case-insensitively. A column with no property is
    /// ignored, and a property with no column keeps its CLR default. Nullable types such as int?,
    /// byte?, double? and DateTime? can carry SQL NULL; the non-nullable ones cannot.
    /// </summary>
    public class T0Anagrafica
    {
        public int IdAnag { get; set; }
        public string CodAnag { get; set; }
        public byte Tipo { get; set; }
        public string RagioneSociale { get; set; }
        public string Rag2 { get; set; }
        public string Indirizzo { get; set; }
        public string Indirizzo2 { get; set; }
        public string Cap { get; set; }
        public string Località { get; set; }
        public string Provincia { get; set; }
        public string PartitaIva { get; set; }
        public string CodiceFiscale { get; set; }
        public string NumeroTelefono { get; set; }
        public string NumeroFax { get; set; }
        public string Cell { get; set; }
        public string Email { get; set; }
        public string Internet { get; set; }
        public string CodPag { get; set; }
        public string CodIva { get; set; }
        public string NsBanca { get; set; }
        public byte Ggscad { get; set; }
        public string Avvert { get; set; }
        public decimal? Spese1 { get; set; }
        public decimal? Spese2 { get; set; }
        public decimal? Fido { get; set; }
        public string Sconti { get; set; }
        public bool Notedoc { get; set; }
        public string Nota { get; set; }
        public DateTime? Noscad1 { get; set; }
        public DateTime? Noscad2 { get; set; }
        public DateTime? Noscad3 { get; set; }
        public DateTime? Noscad4 { get; set; }
        public string CodPdc { get; set; }
        public string CodDiv { get; set; }
        public string Porto { get; set; }
        public string CausVendita { get; set; }
        public string Codvt { get; set; }
        public string Codag { get; set; }
        public string Nazione { get; set; }
        public bool SoggRi { get; set; }
        public string IndPf { get; set; }
        public string CapPf { get; set; }
        public string LocPf { get; set; }
        public string Pr { get; set; }
        public string LocNascita { get; set; }
        public string PrNascita { get; set; }
        public DateTime? DataNascita { get; set; }
        public string Sesso { get; set; }
        public string CausVers { get; set; }
        public string Natura { get; set; }
        public DateTime? DataCost { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string Documento { get; set; }
        public byte? TipoIva { get; set; }
        public string TipoAcq { get; set; }
        public bool FattSingola { get; set; }
        public string Listino { get; set; }
        public byte? DescDoc { get; set; }
        public byte? ModSconti { get; set; }
        public string CodCat { get; set; }
        public int? IdParent { get; set; }
        public string Area { get; set; }
        public bool Bloccato { get; set; }
        public string MotivoBlocco { get; set; }
        public bool IvaSosp { get; set; }
        public byte ModProvv { get; set; }
        public double? Provv { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so in the not-found fallback it reads DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime DataModifica { get; set; }
        public string NoteInterne { get; set; }
        public string LinguaPredefinita { get; set; }
        public byte TipoCodArt { get; set; }
        public bool PrivacyFirmata { get; set; }
        public DateTime? PrivacyData { get; set; }
        public byte? PrivacyStato { get; set; }
        public string CodAgSub { get; set; }
        public string NotaIntento { get; set; }
        public double? ProvvSub { get; set; }
        public byte ModProvvSub { get; set; }
        public string DesAttività { get; set; }
        public DateTime? DataIdent { get; set; }
        public bool NonSoggettoAnti { get; set; }
        public DateTime? DocumentoScadenza { get; set; }
        public string CodFiscPf { get; set; }
        public bool NoPrezziDocumenti { get; set; }
        public bool NoPrezziOrdini { get; set; }
        public decimal? Spese3 { get; set; }
        public string ScontiRiga { get; set; }
        public string ScontiCalce { get; set; }
        public bool Raee { get; set; }
        public string NomeBreve { get; set; }
        public byte Rev { get; set; }
        public byte TipoAgente { get; set; }
        public bool? AvvisaPivaMancante { get; set; }
        public string CodFidelityCard { get; set; }
        public string Altro { get; set; }
        public string UtenteModifica { get; set; }
        /// <summary>
        /// Like DataModifica, this is DateTime.MinValue when Leggi returns the empty fallback
        /// object.
        /// </summary>
        public DateTime DataIns { get; set; }
        public string UtenteIns { get; set; }
        public string CodUfficioPa { get; set; }
        public string IndPf1 { get; set; }
        public string CapPf1 { get; set; }
        public string LocPf1 { get; set; }
        public string Pr1 { get; set; }
        public string NazioneNascita { get; set; }
        public string Sesso1 { get; set; }
        public string LocNascita1 { get; set; }
        public string PrNascita1 { get; set; }
        public DateTime? DataNascita1 { get; set; }
        public string NazioneNascita1 { get; set; }
        public byte TipoFattPa { get; set; }
        public string CodPdcSpeseTrasporto { get; set; }
        public bool ModuloAntiCompilato { get; set; }
        /// <summary>
        /// Mapped as a raw byte array. It is null in the fallback object, so code reading its
        /// length or bytes must handle null.
        /// </summary>
        public byte[] Versione { get; set; }
        public bool? Conai { get; set; }
        public DateTime? ConaiplafondData { get; set; }
        public DateTime? ConaiplafondDataFine { get; set; }
        public string Libero1 { get; set; }
        public string Libero2 { get; set; }
        public double? Libero3 { get; set; }
        public double? Libero4 { get; set; }
        public DateTime? Libero5 { get; set; }
        public DateTime? Libero6 { get; set; }
        public bool NonAccorpareRiba { get; set; }
        public bool? Pf { get; set; }
        public bool? PartitaIvaValida { get; set; }
        public bool? CodiceFiscaleValido { get; set; }
        public bool FpaAllegaPdf { get; set; }
        public string CodiceEdi { get; set; }
        public string CodiceEdiEti { get; set; }
        public bool RiportaIndSped { get; set; }
        public string IndSpedEti { get; set; }
        public string MaggCalce { get; set; }
        public string CodartConfig { get; set; }
        public string RifAmmConfig { get; set; }
        public string AltriDatiConfig { get; set; }
        public int? DocFinanceRatingId { get; set; }
        public int? DocFinanceVoceFinanziariaId { get; set; }
        public string CausaliFe { get; set; }
        public bool FesuddividiVarianti { get; set; }
        public string NazioneSotto { get; set; }
        public string Cedi { get; set; }
        /// <summary>
        /// Returns the row whose IdAnag equals idAnag, or an empty T0Anagrafica when there is none;
        /// the result is never null. A fresh connection is created and disposed on each call, so
        /// repeated lookups each pay for their own connection open.
        /// </summary>
        public static T0Anagrafica Leggi(int idAnag, string connectionString)
        {
            // The using block disposes the connection even if Query throws. Dapper opens the
            // closed connection itself, so no explicit Open call is needed.
            using (var connection = new SqlConnection(connectionString))
            {
                // @idAnag is sent as a SQL parameter, so the id travels as data rather than being
                // concatenated into the SQL text.
                string query = "SELECT * FROM [T0 Anagrafica] WHERE IdAnag = @idAnag";
                // The anonymous object new { idAnag } exposes a property named idAnag, which
                // Dapper binds to @idAnag by name. FirstOrDefault yields null when the id is not
                // in the table.
                var result = connection.Query<T0Anagrafica>(query, new { idAnag }).FirstOrDefault();
                // On a miss, the fallback object keeps IdAnag 0 rather than the requested id. A
                // caller can check result.IdAnag == idAnag to tell whether the row was found,
                // unless the requested id is itself 0.
                if (result == null)
                {
                    result = new T0Anagrafica();
                }
                // The returned object is fully materialized, so it remains valid after the
                // connection is disposed.
                return result;
            }
        }
    }
}
