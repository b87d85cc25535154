/*
 * Checks how UpsApi.CreaJson turns a document in the test database into a UPS shipment request.
 * Each test writes rows through Dati, tells Ambiente.RispondiMaschera which service, packaging and
 * button the form should get, and builds the JSON inside Ambiente.InSta. It then reads back only
 * the Shipment part through the Ups model classes.
 */
using System;
using System.Linq;
using CorrieriLibCOM.Dinamico;
using CorrieriLibCOM.Ups;
using CorrieriLibCOM.Ups.Model;
using Newtonsoft.Json;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class CreaJsonTests
    {
        /// <summary>CreaJson sul documento, con la maschera chiusa dal pulsante indicato.</summary>
        private static Shipment Crea(Guid idDoc, string servizio = null, string packaging = null, string pulsante = "btnAnnulla")
        {
            Dati.Azienda();
            string json = null;
            Ambiente.InSta(() =>
            {
                Ambiente.RispondiMaschera(servizio, packaging, pulsante);
                json = new UpsApi("cliente", "segreto", "A1B2C3", Ambiente.UpsBaseUrl).CreaJson(idDoc.ToString(), Ambiente.ConnectionString);
            });
            return JsonConvert.DeserializeObject<ShipmentRequestRoot>(json).ShipmentRequest.Shipment;
        }

        [Fact]
        public void ShipTo_DalCantiereSePresenteAltrimentiDalCliente()
        {
            int cliente = Dati.Cliente("IT");
            int cantiere = Dati.Cantiere(cliente, "IT", "80100");

            // The site row made by Dati.Cantiere is in Napoli 80100 and the customer row in
            // Treviso 31100, so the city and postcode show which of the two filled ShipTo. With a
            // site, the customer name moves to AttentionName.
            var conCantiere = Crea(Dati.Documento("BC", cliente, cantiere, 1, 5)).ShipTo;
            Assert.Equal("Cantiere " + cantiere, conCantiere.Name);
            Assert.Equal("Cliente " + cliente, conCantiere.AttentionName);
            Assert.Equal("Napoli", conCantiere.Address.City);
            Assert.Equal("80100", conCantiere.Address.PostalCode);

            var senzaCantiere = Crea(Dati.Documento("BC", cliente, null, 1, 5)).ShipTo;
            Assert.Equal("Cliente " + cliente, senzaCantiere.Name);
            Assert.Equal("Treviso", senzaCantiere.Address.City);
            Assert.Equal("31100", senzaCantiere.Address.PostalCode);
        }

        [Fact]
        public void ReferenceNumber_SecondoIlTipoDocumento()
        {
            int cliente = Dati.Cliente("IT");
            Guid bolla = Dati.Documento("BC", cliente, null, 1, 5);
            Guid fattura = Dati.Documento("FT", cliente, null, 1, 5);
            Guid altro = Dati.Documento("OC", cliente, null, 1, 5);
            string nBolla = T2Documenti.Leggi(bolla, Ambiente.ConnectionString).Ndoc.ToString();
            string nFattura = T2Documenti.Leggi(fattura, Ambiente.ConnectionString).Ndoc.ToString();

            // The two reference values put Ndoc in the first slot for BC and in the second slot
            // for FT, and 0 in both slots for any other type.
            Assert.Equal(new[] { nBolla, "0" }, Crea(bolla).ReferenceNumber.Select(r => r.Value));
            Assert.Equal(new[] { "0", nFattura }, Crea(fattura).ReferenceNumber.Select(r => r.Value));
            Assert.Equal(new[] { "0", "0" }, Crea(altro).ReferenceNumber.Select(r => r.Value));
        }

        [Fact]
        public void PaymentInformation_UeAlMittenteExtraUeAlDestinatario()
        {
            int clienteSvizzero = Dati.Cliente("CH");

            // The same Swiss customer is billed in opposite ways depending on the destination. A
            // German site gives type 01, billed to the shipper. Shipping to the customer in CH
            // gives type 02, billed to the receiver with the customer's country and postcode.
            var ue = Crea(Dati.Documento("BC", clienteSvizzero, Dati.Cantiere(clienteSvizzero, "DE"), 1, 5)).PaymentInformation.ShipmentCharge.Single();
            Assert.Equal("01", ue.Type);
            Assert.Equal("A1B2C3", ue.BillShipper.AccountNumber);
            Assert.Null(ue.BillReceiver);

            var extraUe = Crea(Dati.Documento("BC", clienteSvizzero, null, 1, 5)).PaymentInformation.ShipmentCharge.Single();
            Assert.Equal("02", extraUe.Type);
            Assert.Equal("A1B2C3", extraUe.BillReceiver.AccountNumber);
            Assert.Equal("CH", extraUe.BillReceiver.Address.CountryCode);
            Assert.Equal("31100", extraUe.BillReceiver.Address.PostalCode);
            Assert.Null(extraUe.BillShipper);
        }

        [Fact]
        public void Package_PesoDivisoSuiColli()
        {
            int cliente = Dati.Cliente("IT");

            // 10 kg over 3 packages is 3.333 each, written with two decimals as 3.33. A null count
            // gives one package carrying the whole 7.5, and a count of 0 gives no packages.
            Assert.Equal(new[] { "3.33", "3.33", "3.33" }, Crea(Dati.Documento("BC", cliente, null, 3, 10)).Package.Select(p => p.PackageWeight.Weight));
            Assert.Equal(new[] { "7.50" }, Crea(Dati.Documento("BC", cliente, null, null, 7.5)).Package.Select(p => p.PackageWeight.Weight));
            Assert.Empty(Crea(Dati.Documento("BC", cliente, null, 0, 7.5)).Package);
        }

        [Fact]
        public void Note_TagliataA35E50SenzaSpazioFinale()
        {
            // The note is 70 characters: 34 a, a space, 14 b, a space, 20 c. Cut at 35 it ends in
            // the first space and becomes 34 a. Cut at 50 it ends in the second space and becomes
            // the first 49 characters.
            string note = new string('a', 34) + " " + new string('b', 14) + " " + new string('c', 20);

            var spedizione = Crea(Dati.Documento("BC", Dati.Cliente("IT"), null, 1, 5, note));

            Assert.Equal(new string('a', 34), spedizione.Package.Single().Description);
            Assert.Equal(new string('a', 34) + " " + new string('b', 14), spedizione.Description);
        }

        [Fact]
        public void Telefono_DelContattoPrimaDiQuelloDelCliente()
        {
            int conContatto = Dati.Cliente("IT", "0422 000001");
            Dati.Contatto(conContatto, "348 1234567", true);
            int senzaContatto = Dati.Cliente("IT", "0422 000002");

            Assert.Equal("348 1234567", Crea(Dati.Documento("BC", conContatto, null, 1, 5)).ShipTo.Phone.Number);
            Assert.Equal("0422 000002", Crea(Dati.Documento("BC", senzaContatto, null, 1, 5)).ShipTo.Phone.Number);
        }

        [Fact]
        public void Annulla_TieneServizioEPackagingPredefiniti()
        {
            // Closing with btnAnnulla drops the chosen UPS Saver and Tube, so the codes stay 07
            // and 02 on every package.
            var spedizione = Crea(Dati.Documento("BC", Dati.Cliente("IT"), null, 2, 5), "UPS Saver", "Tube", "btnAnnulla");

            Assert.Equal("07", spedizione.Service.Code);
            Assert.All(spedizione.Package, p => Assert.Equal("02", p.Packaging.Code));
        }
    }
}
