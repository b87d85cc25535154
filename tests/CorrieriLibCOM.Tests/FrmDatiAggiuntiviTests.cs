/*
 * Opens frmDatiAggiuntivi as a modal dialog with a scripted answer, then checks the shipment
 * request it was given. Confirming must write the chosen service and packaging into the request.
 * Cancelling must leave the starting values from RichiestaConDueColli unchanged: service "07" and
 * packaging "02" on each package.
 */
using System.Windows.Forms;
using CorrieriLibCOM.Ups.Maschere;
using CorrieriLibCOM.Ups.Model;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class FrmDatiAggiuntiviTests
    {
        private static DialogResult Mostra(ShipmentRequestRoot richiesta, string pulsante)
        {
            DialogResult esito = DialogResult.None;
            Ambiente.InSta(() =>
            {
                using (var frm = new frmDatiAggiuntivi(richiesta))
                {
                    // The answer is set up before ShowDialog, because ShowDialog does not return
                    // until the form is closed.
                    Ambiente.RispondiMaschera("UPS Saver", "Tube", pulsante);
                    esito = frm.ShowDialog();
                }
            });
            return esito;
        }

        [Fact]
        public void Conferma_ImpostaServizioEPackagingDiOgniCollo()
        {
            var richiesta = Ambiente.RichiestaConDueColli();

            Assert.Equal(DialogResult.OK, Mostra(richiesta, "btnConferma"));

            var spedizione = richiesta.ShipmentRequest.Shipment;
            // Picking "UPS Saver" is expected to produce service code "65", and picking "Tube"
            // packaging code "03" on every package.
            Assert.Equal("65", spedizione.Service.Code);
            Assert.All(spedizione.Package, p => Assert.Equal("03", p.Packaging.Code));
        }

        [Fact]
        public void Annulla_LasciaLaRichiestaComEra()
        {
            var richiesta = Ambiente.RichiestaConDueColli();

            Assert.Equal(DialogResult.Cancel, Mostra(richiesta, "btnAnnulla"));

            Assert.Equal("07", richiesta.ShipmentRequest.Shipment.Service.Code);
            Assert.All(richiesta.ShipmentRequest.Shipment.Package, p => Assert.Equal("02", p.Packaging.Code));
        }
    }
}
