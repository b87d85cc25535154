/*
 * Runs UpsCom.InviaSpedizione end to end. It uses a document built through Dati and answers the
 * modal form automatically. It then checks the returned shipment number, the new label files on
 * the desktop and the log text. A document id that is not a Guid must come back as a string
 * starting with "ERRORE:", not as an exception.
 */
using System;
using System.IO;
using System.Linq;
using CorrieriCOM;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class UpsComTests
    {
        [Fact]
        public void InviaSpedizione_PrenotaIlDocumentoESalvaLeEtichette()
        {
            Dati.Azienda();
            int cliente = Dati.Cliente("IT");
            // The note includes the customer number, so the log for this run can be told apart
            // from logs of other runs.
            Guid idDoc = Dati.Documento("BC", cliente, Dati.Cantiere(cliente, "FR"), 2, 9, "Spedizione di prova " + cliente);
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var etichettePrima = Directory.GetFiles(desktop, "*.gif");

            string esito = null;
            Ambiente.InSta(() =>
            {
                Ambiente.RispondiMaschera("UPS Standard", "PAK", "btnConferma");
                esito = new UpsCom().InviaSpedizione("cliente", "segreto", "A1B2C3", idDoc.ToString(), Ambiente.ConnectionString);
            });

            Assert.StartsWith("1ZA1B2C3", esito);
            Assert.Equal(2, Directory.GetFiles(desktop, "*.gif").Except(etichettePrima).Count());
            string log = Directory.GetFiles(Directory.GetCurrentDirectory(), "C:\\Dinamico\\log\\ups test*.txt")
                .Select(f => new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ReadToEnd())
                .Single(testo => testo.Contains("Spedizione di prova " + cliente));
            // Choosing "UPS Standard" in the form must appear in the logged request as code "11",
            // the same code Elenchi maps to that description.
            Assert.Contains("\"Code\": \"11\"", log);
            Assert.Contains("Cantiere ", log);
        }

        [Fact]
        public void InviaSpedizione_IdOrdineNonGuid_RestituisceErrore()
        {
            string esito = new UpsCom().InviaSpedizione("cliente", "segreto", "A1B2C3", "non-un-guid", Ambiente.ConnectionString);

            Assert.StartsWith("ERRORE:", esito);
        }
    }
}
