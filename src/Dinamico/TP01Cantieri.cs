/*
 * Holds one row of the [TP_01_Cantieri] table, a site linked to an IdAnag, and loads it by
 * IdCantiere with Dapper. Like the document loader, it returns an instance with default values
 * instead of null when no row matches.
 */
using CorrieriLibCOM.Dinamico;
using Dapper;
using System;
using System.Data.SqlClient;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;

namespace CorrieriLibCOM.Dinamico
{
    public class TP01Cantieri
    {
        public int IdCantiere { get; set; }
        public int IdAnag { get; set; }
        public string Descrizione { get; set; }
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        public string Loc { get; set; }
        public string Provincia { get; set; }
        public string Note { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime? DataFine { get; set; }
        public bool InUso { get; set; }
        public bool Predefinito { get; set; }
        public string CodNazione { get; set; }
        public string PartitaIVA { get; set; }
        public string CodiceFiscale { get; set; }
        public string NumeroTelefono { get; set; }
        public string NumeroFax { get; set; }
        public string Email { get; set; }
        public string Altro { get; set; }
        public string Indirizzo2 { get; set; }
        public string Contatto { get; set; }
        public DateTime DataModifica { get; set; }
        public string UtenteModifica { get; set; }
        public string CodiceEDI { get; set; }
        public string RifAmmConfig { get; set; }

        /// <summary>
        /// QuerySingleOrDefault gives null for zero rows and throws if more than one row matches,
        /// so a duplicate IdCantiere fails instead of silently picking a row.
        /// </summary>
        public static TP01Cantieri Leggi(int idCantiere, string connectionString)
        {
            using (var con = new SqlConnection(connectionString))
            {
                string query = "Select * from [TP_01_Cantieri] where idCantiere=@idCantiere";
                var dati = con.QuerySingleOrDefault<TP01Cantieri>(query, new { idCantiere });
                if (dati == null)
                {
                    // The empty instance has IdCantiere 0, which is the value CreaJson then writes
                    // to the log.
                    dati = new TP01Cantieri();
                }
                return dati;
            }
        }
    }
}
