/*
 * Checks the readers of the Dinamico namespace against rows written by Dati. Each Leggi returns
 * the matching row, or, for an unknown key, an instance whose fields keep their default values
 * rather than null. T0NazioniISO.ElencoNazioni lists the nations table.
 */
using System;
using System.Linq;
using CorrieriLibCOM.Dinamico;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class DinamicoTests
    {
        private static string Cs => Ambiente.ConnectionString;

        [Fact]
        public void DatiAzienda_LeggeLaRigaDellAzienda()
        {
            // The company row is written only once per process, so this test reads the same single
            // row whichever test wrote it.
            Dati.Azienda();

            var azienda = DatiAzienda.Leggi(Cs);

            Assert.Equal(1, azienda.IdAzienda);
            Assert.Equal("Rossi Forniture Srl", azienda.RagioneSociale);
            Assert.Equal("San Donà di Piave", azienda.Località);
            Assert.Equal("VE", azienda.Prov);
        }

        [Fact]
        public void T0Anagrafica_LeggeIlClienteOppureUnaIstanzaVuota()
        {
            int id = Dati.Cliente("DE");

            var anag = T0Anagrafica.Leggi(id, Cs);
            Assert.Equal(id, anag.IdAnag);
            Assert.Equal("Treviso", anag.Località);
            Assert.Equal("DE", anag.Nazione);

            // Dati's counter never hands out -1, so no customer matches and the defaults show:
            // IdAnag 0 and NomeBreve null.
            var vuota = T0Anagrafica.Leggi(-1, Cs);
            Assert.Equal(0, vuota.IdAnag);
            Assert.Null(vuota.NomeBreve);
        }

        [Fact]
        public void T0AnagraficaContatti_RestituisceIlContattoConAvvisoCorriere()
        {
            int id = Dati.Cliente("IT");
            Dati.Contatto(id, "333 0000000", false);
            // The contact without AvvisoCorriere is inserted first, so the result shows the reader
            // picks by the flag, not by insertion order.
            Dati.Contatto(id, "333 1111111", true);

            var contatto = T0AnagraficaContatti.Leggi(id, Cs);

            Assert.Equal(id, contatto.IdAnag);
            Assert.True(contatto.AvvisoCorriere);
            Assert.Equal("333 1111111", contatto.Telefono1);
        }

        [Fact]
        public void T2Documenti_LeggePerGuidOppureUnaIstanzaVuota()
        {
            int idAnag = Dati.Cliente("IT");
            Guid idDoc = Dati.Documento("BC", idAnag, null, 3, 7.5, "Note del documento");

            var doc = T2Documenti.Leggi(idDoc, Cs);
            Assert.Equal(idDoc, doc.IdDoc);
            Assert.Equal("BC", doc.TipoDoc);
            Assert.Equal(idAnag, doc.Idanag);
            Assert.Null(doc.IdCantiere);
            Assert.Equal(3, doc.Ncolli);
            Assert.Equal(7.5, doc.PesoTotale);

            // A freshly generated Guid matches no document, so the empty instance carries
            // Guid.Empty.
            var vuoto = T2Documenti.Leggi(Guid.NewGuid(), Cs);
            Assert.Equal(Guid.Empty, vuoto.IdDoc);
            Assert.Null(vuoto.TipoDoc);
        }

        [Fact]
        public void TP01Cantieri_LeggeIlCantiereOppureUnaIstanzaVuota()
        {
            int idAnag = Dati.Cliente("IT");
            int id = Dati.Cantiere(idAnag, "FR", "75001");

            var cantiere = TP01Cantieri.Leggi(id, Cs);
            Assert.Equal(id, cantiere.IdCantiere);
            Assert.Equal(idAnag, cantiere.IdAnag);
            Assert.Equal("75001", cantiere.CAP);
            Assert.Equal("FR", cantiere.CodNazione);

            var vuoto = TP01Cantieri.Leggi(-1, Cs);
            Assert.Equal(0, vuoto.IdCantiere);
            Assert.Null(vuoto.CodNazione);
        }

        [Fact]
        public void T0NazioniISO_ElencaTutteLeNazioni()
        {
            // The array makes Dapper insert both rows. The count of 2 holds only while no other
            // test writes to T0_NazioniISO on the shared database.
            Dati.Esegui("INSERT INTO [T0_NazioniISO] (CodNazione, NomeNazione, Numerico, Alpha3, Tipo) VALUES (@cod, @nome, @num, @alpha3, @tipo)",
                        new[] { new { cod = "IT", nome = "Italia", num = "380", alpha3 = "ITA", tipo = (short)1 },
                                new { cod = "FR", nome = "Francia", num = "250", alpha3 = "FRA", tipo = (short)1 } });

            var nazioni = T0NazioniISO.ElencoNazioni(Cs);

            Assert.Equal(2, nazioni.Count);
            var italia = nazioni.Single(n => n.CodNazione == "IT");
            Assert.Equal("ITA", italia.Alpha3);
            Assert.Equal((short)1, italia.Tipo);
            Assert.Equal("FRA", nazioni.Single(n => n.CodNazione == "FR").Alpha3);
        }
    }
}
