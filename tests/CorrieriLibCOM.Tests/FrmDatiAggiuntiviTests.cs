using System.Windows.Forms;
using CorrieriLibCOM.Ups.Maschere;
using CorrieriLibCOM.Ups.Model;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class FrmDatiAggiuntiviTests
    {
        private static ShipmentRequestRoot RichiestaConDueColli()
        {
            var packaging = new Packaging { Code = "02", Description = "Customer Supplied Package" };
            return new ShipmentRequestRoot
            {
                ShipmentRequest = new ShipmentRequest
                {
                    Shipment = new Shipment
                    {
                        Service = new Service { Code = "07", Description = "Express" },
                        Package = new[] { new Package { Packaging = packaging }, new Package { Packaging = packaging } }
                    }
                }
            };
        }

        private static DialogResult Mostra(ShipmentRequestRoot richiesta, string pulsante)
        {
            DialogResult esito = DialogResult.None;
            Ambiente.InSta(() =>
            {
                using (var frm = new frmDatiAggiuntivi(richiesta))
                {
                    Ambiente.RispondiMaschera("UPS Saver", "Tube", pulsante);
                    esito = frm.ShowDialog();
                }
            });
            return esito;
        }

        [Fact]
        public void Conferma_ImpostaServizioEPackagingDiOgniCollo()
        {
            var richiesta = RichiestaConDueColli();

            Assert.Equal(DialogResult.OK, Mostra(richiesta, "btnConferma"));

            var spedizione = richiesta.ShipmentRequest.Shipment;
            Assert.Equal("65", spedizione.Service.Code);
            Assert.All(spedizione.Package, p => Assert.Equal("03", p.Packaging.Code));
        }

        [Fact]
        public void Annulla_LasciaLaRichiestaComEra()
        {
            var richiesta = RichiestaConDueColli();

            Assert.Equal(DialogResult.Cancel, Mostra(richiesta, "btnAnnulla"));

            Assert.Equal("07", richiesta.ShipmentRequest.Shipment.Service.Code);
            Assert.All(richiesta.ShipmentRequest.Shipment.Package, p => Assert.Equal("02", p.Packaging.Code));
        }
    }
}
