using Dapper;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace CorrieriLibCOM.Dinamico
{
    /// <summary>
    /// One row of the ISO country table [T0_NazioniISO]: code, name, numeric and alpha-3 forms.
    /// </summary>
    public class T0NazioniISO
    {
        public string CodNazione { get; set; }
        public string NomeNazione { get; set; }
        public string Numerico { get; set; }
        public string Alpha3 { get; set; }
        public short Tipo { get; set; }
        /// <summary>
        /// Returns every country in the table, never null; with an empty table the list is empty.
        /// </summary>
        public static List<T0NazioniISO> ElencoNazioni(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                string query = "SELECT * FROM [T0_NazioniISO]";
                return connection.Query<T0NazioniISO>(query).ToList();
            }
        }
    }
}
