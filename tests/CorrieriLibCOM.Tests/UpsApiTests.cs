/*
 * Tests UpsApi against Ambiente.UpsBaseUrl. Oauth must store AccessToken, and InvioSpedizione must
 * send a JSON request and parse the reply. EsportaEtichette must write each package label to the
 * desktop. Oauth has to run before InvioSpedizione, because the shipment call depends on the
 * stored token. A token the server never issued makes InvioSpedizione throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CorrieriLibCOM.Ups;
using CorrieriLibCOM.Ups.Maschere;
using CorrieriLibCOM.Ups.Model;
using Newtonsoft.Json;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class UpsApiTests
    {
        /// <summary>
        /// Every instance shares the other arguments. Only the secret varies, so one test can force
        /// an authentication failure.
        /// </summary>
        private static UpsApi NuovaApi(string secret = "segreto") =>
            new UpsApi("cliente", secret, "A1B2C3", Ambiente.UpsBaseUrl);

        /// <summary>
        /// InvioSpedizione takes the request as a JSON string, so the model is serialized first.
        /// </summary>
        private static string JsonDueColli() => JsonConvert.SerializeObject(Ambiente.RichiestaConDueColli());

        [Fact]
        public async Task Oauth_MemorizzaIlToken()
        {
            var api = NuovaApi();

            await api.Oauth();

            Assert.False(string.IsNullOrEmpty(api.AccessToken));
        }

        [Fact]
        public async Task Oauth_SecretVuoto_ScriveLErroreELasciaIlTokenNullo()
        {
            var api = NuovaApi(" ");
            // A failed Oauth writes to the console instead of throwing. The output is captured
            // here and restored in finally, so the redirect does not carry into later tests.
            var console = Console.Out;
            var scritto = new StringWriter();
            Console.SetOut(scritto);
            try
            {
                await api.Oauth();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Null(api.AccessToken);
            Assert.Contains("Error 401", scritto.ToString());
        }

        [Fact]
        public async Task InvioSpedizione_DueColli_DueTrackingNumberEIlNumeroDiSpedizione()
        {
            var api = NuovaApi();
            await api.Oauth();

            var esito = await api.InvioSpedizione(JsonDueColli());

            var risultati = esito.ShipmentResponse.ShipmentResults;
            // The shipment number should begin with "1Z" followed by the account passed to the
            // constructor. Each of the two packages should get its own tracking number.
            Assert.StartsWith("1ZA1B2C3", risultati.ShipmentIdentificationNumber);
            Assert.Equal(2, risultati.PackageResults.Select(p => p.TrackingNumber).Distinct().Count());
            Assert.Equal("5.0", risultati.BillingWeight.Weight);
        }

        [Fact]
        public async Task InvioSpedizione_TokenNonRilasciato_Eccezione()
        {
            var api = NuovaApi();
            // Setting the token directly skips Oauth, so the server rejects the call.
            api.AccessToken = "token-non-rilasciato";

            var e = await Assert.ThrowsAsync<Exception>(() => api.InvioSpedizione(JsonDueColli()));

            Assert.StartsWith("UPS API Error: Unauthorized", e.Message);
        }

        [Fact]
        public void OauthEInvio_DopoUnaMaschera_NonSiBloccano()
        {
            ShipmentresponseRoot esito = null;
            Ambiente.InSta(() =>
            {
                using (var frm = new frmDatiAggiuntivi(Ambiente.RichiestaConDueColli()))
                {
                    Ambiente.RispondiMaschera(null, null, "btnAnnulla");
                    frm.ShowDialog();
                }
                var api = NuovaApi();
                // These calls block the thread that just ran the dialog. They would hang if the
                // awaits inside UpsApi had to resume on that thread's synchronization context.
                api.Oauth().GetAwaiter().GetResult();
                esito = api.InvioSpedizione(JsonDueColli()).GetAwaiter().GetResult();
            });

            Assert.NotNull(esito.ShipmentResponse.ShipmentResults.ShipmentIdentificationNumber);
        }

        [Fact]
        public void EsportaEtichette_UnaGifPerColloSulDesktop()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Random tracking numbers keep the file names unique, so files left over from earlier
            // runs cannot make the comparison pass.
            string[] tracking = { "1ZPROVA" + Guid.NewGuid().ToString("N"), "1ZPROVA" + Guid.NewGuid().ToString("N") };
            // The two images differ only in their last byte, so saving the labels under each
            // other's names would fail the check.
            var immagini = new[] { new byte[] { 0x47, 0x49, 0x46, 1 }, new byte[] { 0x47, 0x49, 0x46, 2 } };
            var risposta = new ShipmentresponseRoot
            {
                ShipmentResponse = new Shipmentresponse
                {
                    ShipmentResults = new Shipmentresults
                    {
                        PackageResults = tracking.Select((t, i) => new Packageresult
                        {
                            TrackingNumber = t,
                            ShippingLabel = new Shippinglabel { GraphicImage = Convert.ToBase64String(immagini[i]) }
                        }).ToArray()
                    }
                }
            };

            NuovaApi().EsportaEtichette(risposta);

            for (int i = 0; i < tracking.Length; i++)
                Assert.Equal(immagini[i], File.ReadAllBytes(Path.Combine(desktop, tracking[i] + ".gif")));
        }

        [Fact]
        public void EsportaEtichette_SenzaShipmentResponse_NonSalvaNiente()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            int prima = Directory.GetFiles(desktop).Length;

            // With ShipmentResponse null and only response set, no file may be written. Counting
            // all desktop files before and after the call checks this.
            NuovaApi().EsportaEtichette(new ShipmentresponseRoot { response = new ErrorResponse() });

            Assert.Equal(prima, Directory.GetFiles(desktop).Length);
        }
    }
}
