/*
 * For one IdAnag, fetches a contact row from [T0 Anagrafica Contatti] whose AvvisoCorriere flag is
 * 1, through Dapper on SQL Server. It returns a default-filled object instead of null when no row
 * qualifies.
 */
using Dapper;
using System;
using System.Linq;
using System.Data.SqlClient;

namespace CorrieriLibCOM.Dinamico
{
    public class T0AnagraficaContatti
    {
        public int IdContatto { get; set; }
        public int IdAnag { get; set; }
        public string Titolo { get; set; }
        public string Nome { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Email3 { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        public string Cellulare { get; set; }
        public string Fax { get; set; }
        public string Altro { get; set; }
        public bool Predefinito { get; set; }
        public bool Amministrazione { get; set; }
        public int? IdTipoContatto { get; set; }
        public DateTime DataModifica { get; set; }
        public string UtenteModifica { get; set; }
        public bool AvvisoCorriere { get; set; }
        public static T0AnagraficaContatti Leggi(int idAnag, string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // Only rows flagged AvvisoCorriere = 1 count. If several such contacts share the
                // IdAnag, there is no ORDER BY, so which one FirstOrDefault keeps follows SQL
                // Server's row order.
                string query = "SELECT * FROM [T0 Anagrafica Contatti] WHERE IdAnag = @idAnag AND AvvisoCorriere = 1";
                var result = connection.Query<T0AnagraficaContatti>(query, new { idAnag }).FirstOrDefault();
                if (result == null)
                {
                    // In the fallback object IdContatto is 0 and AvvisoCorriere is false.
                    result = new T0AnagraficaContatti();
                }
                return result;
            }
        }
    }
}
