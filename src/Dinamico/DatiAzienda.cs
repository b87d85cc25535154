/*
 * Loads a single row of the [Dati Azienda] table into a DatiAzienda object through Dapper on SQL
 * Server. The class is a flat property bag that Dapper fills, each property from the result column
 * of the same name. Leggi is its only behaviour: it opens its own connection per call, maps every
 * row returned by SELECT * and keeps the first one. When the table is empty, Leggi still returns
 * an object built with default values, so callers never receive null and must read the fields
 * rather than test for a missing row. No state is shared between calls and no call has to come
 * first.
 */
using Dapper;
using System;
using System.Linq;
using System.Data.SqlClient;

namespace CorrieriLibCOM.Dinamico
{
    /// <summary>
    /// Each property mirrors a column of [Dati Azienda] by name. Dapper's name matching is
    /// case-insensitive, columns without a matching property are dropped, and properties without a
    /// matching column keep their CLR default. The nullable types (int?, DateTime?, decimal?,
    /// bool?) can carry SQL NULL. The plain value types cannot represent NULL, and in the
    /// empty-table case they hold 0, false or DateTime.MinValue.
    /// </summary>
    public class DatiAzienda
    {
        public int IdAzienda { get; set; }
        public string RagioneSociale { get; set; }
        public string RagioneSociale2 { get; set; }
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        public string Località { get; set; }
        public string Prov { get; set; }
        public string CodStato { get; set; }
        public string NumeroTelefono { get; set; }
        public string NumeroFax { get; set; }
        public string PartitaIva { get; set; }
        public string CodiceFiscale { get; set; }
        public string CodiceSia { get; set; }
        public string REA { get; set; }
        public string URL { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Typed as byte, so only whole values from 0 to 255 can be held; arithmetic that can
        /// exceed that range must be done in a wider type.
        /// </summary>
        public byte Iva { get; set; }
        public string Oggetto { get; set; }
        public int? VersioneDati { get; set; }
        public bool B_Lotti { get; set; }
        public bool B_SottoScorta { get; set; }
        public bool B_SottoGiacenza { get; set; }
        public bool B_SottoDisponibilità { get; set; }
        public int? tmp { get; set; }
        public string VersioneXsql { get; set; }
        public bool DialogoListino { get; set; }
        public DateTime? DataUs { get; set; }
        public DateTime? DataInizioAttività { get; set; }
        public byte TipoEvasione { get; set; }
        public string MassivoReport { get; set; }
        public string DocSpeseIncassoCI { get; set; }
        public string DocSpeseBolliCI { get; set; }
        public string DocSpeseTrasportoCI { get; set; }
        public string DocSpeseIncassoPdc { get; set; }
        public string DocSpeseBolliPdc { get; set; }
        public string DocSpeseTrasportoPdc { get; set; }
        public bool? Pdc3 { get; set; }
        public byte DocCantieri { get; set; }
        public bool NoComboArticoli { get; set; }
        public bool UsaArcDoc { get; set; }
        public string SMTPServer { get; set; }
        public bool SMTPAuthentication { get; set; }
        public string SMTPUserName { get; set; }
        public string SMTPPassword { get; set; }
        public string SenderAddress { get; set; }
        public string SenderName { get; set; }
        public bool DocSpeseIncassoAccorpa { get; set; }
        public string Nserie { get; set; }
        public bool PFisica { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string Sesso { get; set; }
        public DateTime? DataNascita { get; set; }
        public string ComuneNascita { get; set; }
        public string ProvinciaNascita { get; set; }
        public bool UsaContAnalitica { get; set; }
        public string PercorsoModelli { get; set; }
        public string CodArtAcconto { get; set; }
        /// <summary>
        /// Non-nullable DateTime. When Leggi falls back to an empty object this reads
        /// DateTime.MinValue, so callers comparing it with real dates should expect that value.
        /// </summary>
        public DateTime InizioEsercizioContabile { get; set; }
        public string TipoDocAutofattura { get; set; }
        public DateTime? DataInizioGestionale { get; set; }
        public bool Cormas { get; set; }
        public byte TipoCodAnag { get; set; }
        public string FormatCodAnag { get; set; }
        public string CodiceRI { get; set; }
        public decimal? CapitaleSociale { get; set; }
        public decimal? CapitaleSocialeIV { get; set; }
        public string UffIVA { get; set; }
        public byte TipoCodAnagForn { get; set; }
        public string FormatCodAnagForn { get; set; }
        public bool MantieniTipoDoc { get; set; }
        public bool MantieniTipoOrd { get; set; }
        public bool Andreetta { get; set; }
        public int GiorniMax { get; set; }
        public string PercorsoImmagini { get; set; }
        public string PortoAddebitoSpese { get; set; }
        public string CausMagRimesseOrdini { get; set; }
        public bool AvvisoSpesePorto { get; set; }
        public bool VideoTrend { get; set; }
        public bool BloccoDocSottoGiac { get; set; }
        public bool BloccoDocSottoMarg { get; set; }
        public double MargineMinimo { get; set; }
        public bool BloccoDocFuoriFido { get; set; }
        public byte TipoCodart { get; set; }
        public string FormatCodart { get; set; }
        public string PercorsoEsportazioneDocumenti { get; set; }
        public bool EvadiGruppoUnico { get; set; }
        public int SMTPPort { get; set; }
        public bool SMTPSsl { get; set; }
        public bool SMTPReadReceipt { get; set; }
        public bool SMTPDeliveryReceipt { get; set; }
        public bool SalvaFiltriArticoli { get; set; }
        public int TopComboArticoli { get; set; }
        public bool Rifintech { get; set; }
        public bool EvadiCodPagOrdine { get; set; }
        public int DecimaliUnitari { get; set; }
        public int DecimaliTotale { get; set; }
        public bool BloccaPrezziLS { get; set; }
        public bool RevisioniAnag { get; set; }
        public bool PrezziPerDataConsegna { get; set; }
        public bool StoricoListini { get; set; }
        public byte ModEmail { get; set; }
        public byte TipoAgente { get; set; }
        public bool DocNoErroriNumerazione { get; set; }
        public string CodIvaVecchio { get; set; }
        public string CodIvaAggiornato { get; set; }
        public DateTime? DataAggiornamentoIva { get; set; }
        public string Contabilità_DescrizioniFatture { get; set; }
        public string Contabilità_DescrizioniPagamenti { get; set; }
        public string Contabilità_DescrizioniRiBa { get; set; }
        public bool SalvaCostoMedio { get; set; }
        public string Contabilità_DescrizioniRiBa_Righe { get; set; }
        public bool Articoli_Caratteristiche { get; set; }
        public string PercorsoEsportazioneOrdini { get; set; }
        public string NomePDFDocumenti { get; set; }
        public string NomePDFOrdini { get; set; }
        public string CodArtRicaricoFattura { get; set; }
        public string NDocPDFDocumentiFmt { get; set; }
        public string NDocPDFOrdiniFmt { get; set; }
        public bool CcnMittente { get; set; }
        public byte TipoCodArtDefault { get; set; }
        public byte ModNDoc { get; set; }
        public string Import_CartellaDefault { get; set; }
        public string Import_FileDefault { get; set; }
        public byte Import_TipoCodArtDefault { get; set; }
        public bool ProtNoErroriNumerazione { get; set; }
        /// <summary>
        /// Also a non-nullable DateTime, so it reads DateTime.MinValue in the empty-table fallback.
        /// </summary>
        public DateTime InizioEsercizioIva { get; set; }
        public string URLDownloadArticoli { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Contabilità_BloccaFattureDuplicate { get; set; }
        public bool AvvisaFotoMancanti { get; set; }
        public byte TipoStatisticheDoc { get; set; }
        public string DbStatistiche { get; set; }
        public string CodEORI { get; set; }
        public string RegimeFiscale { get; set; }
        public string ProvUfficioREA { get; set; }
        public byte SocioUnico { get; set; }
        public byte StatoLiquidazione { get; set; }
        public string CodArtContributoPrev { get; set; }
        public double AliquotaContributoPrev { get; set; }
        public string NumeroBolloVirtuale { get; set; }
        public string TipoCassaPrev { get; set; }
        public bool CodArt50 { get; set; }
        public string PrefissoBarCode { get; set; }
        public int LunghezzaBarCode { get; set; }
        public bool EvasioneConSostituzione { get; set; }
        public bool AggiornaRicaricoDaCosto { get; set; }
        public bool GestioneQualita { get; set; }
        public byte Magazzino_MetodoRival { get; set; }
        public bool Contabilità_ConfermaNC { get; set; }
        public bool Documenti_ConfermaNuoveCausali { get; set; }
        public byte BloccoOrdiniEvasi { get; set; }
        public string CodPagClienti { get; set; }
        public string CodPagFornitori { get; set; }
        public bool BloccoMagSottoGiac { get; set; }
        public bool Documenti_RiapplicaCondizioni { get; set; }
        public bool Ordini_RiapplicaCondizioni { get; set; }
        public bool Magazzino_RiapplicaCondizioni { get; set; }
        public bool BloccoDocIntento { get; set; }
        public bool CONAI { get; set; }
        public string CodListinoCompensazioni { get; set; }
        public string PercorsoAllegatiAnti { get; set; }
        public bool SpesometroLight { get; set; }
        public int? IdFornitoreInterno { get; set; }
        public int? IdClienteInterno { get; set; }
        public string CausPagRitenuta { get; set; }
        public bool Anagrafica_ListiniMultipli { get; set; }
        public bool Articoli_BloccaRicarico { get; set; }
        public string PercorsoXmlFatturePassive { get; set; }
        public bool BloccoSenzaPIva { get; set; }
        public bool UsaPagFiglio { get; set; }
        public string DocFinance_Azienda { get; set; }
        public string TipoDocProvv { get; set; }
        public string NoteSolleciti { get; set; }
        public bool DocumentiStorici { get; set; }
        public string SpeseTrasporto_Setup { get; set; }
        public string PercorsoXmlFattureAttive { get; set; }
        public bool ProvvInTestata { get; set; }
        public bool Articoli_DataModifica2 { get; set; }
        public string TipiAutoFattura { get; set; }
        public DateTime? DataUltimaArchiviazione { get; set; }
        public bool RicercaAnagraficaImmediata { get; set; }
        /// <summary>
        /// Returns the first row of [Dati Azienda]. If the table has no rows, it returns a fresh
        /// DatiAzienda whose strings are null, numbers 0 and flags false, so the result is never
        /// null. The query has no WHERE or ORDER BY, so with more than one row the one returned is
        /// whichever row SQL Server yields first.
        /// </summary>
        public static DatiAzienda Leggi(string connectionString)
        {
            // The using block disposes the connection on every exit path, including an exception
            // thrown by Query. Dapper opens a closed connection itself and closes it again after
            // reading, so no explicit Open is needed.
            using (var connection = new SqlConnection(connectionString))
            {
                // SELECT * ties the mapping to the table's current columns: a renamed column
                // silently stops filling its property instead of raising an error.
                string query = "SELECT * FROM [Dati Azienda]";
                // Query is buffered by default, so every row is read into a list before
                // FirstOrDefault takes the first. FirstOrDefault yields null on an empty set,
                // which the following check handles.
                var result = connection.Query<DatiAzienda>(query).FirstOrDefault();
                // Replacing null with a default-constructed object is what lets callers
                // dereference the result without a null check. For example, an empty table gives
                // IdAzienda 0, RagioneSociale null and B_Lotti false.
                if (result == null)
                {
                    result = new DatiAzienda();
                }
                // Returning inside the using still disposes the connection. The object is already
                // fully materialized, so it stays usable after disposal.
                return result;
            }
        }
    }
}
