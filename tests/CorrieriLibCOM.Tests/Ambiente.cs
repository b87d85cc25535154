using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CorrieriLibCOM.Ups.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CorrieriLibCOM.Tests
{
    /// <summary>
    /// Quello che i test hanno in comune: gli indirizzi degli stand-in avviati da tests/run.sh,
    /// un thread STA per le maschere e la risposta alla maschera aperta da CreaJson.
    /// </summary>
    internal static class Ambiente
    {
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("TEST_CONNECTION_STRING")
            ?? "Server=127.0.0.1,14330;Database=Dinamico;User Id=sa;Password=prova;Encrypt=false";

        public static string UpsBaseUrl =>
            Environment.GetEnvironmentVariable("UPS_BASE_URL") ?? "http://127.0.0.1:18080";

        /// <summary>Una richiesta di spedizione con due colli, con quello che UPS vuole.</summary>
        public static ShipmentRequestRoot RichiestaConDueColli()
        {
            var packaging = new Packaging { Code = "02", Description = "Customer Supplied Package" };
            var kg = new UnitOfMeasurement { Code = "KGS", Description = "Chilogrammi" };
            return new ShipmentRequestRoot
            {
                ShipmentRequest = new ShipmentRequest
                {
                    Shipment = new Shipment
                    {
                        Shipper = new Shipper { ShipperNumber = "A1B2C3" },
                        ShipTo = new ShipTo { Address = new Address { CountryCode = "IT" } },
                        Service = new Service { Code = "07", Description = "Express" },
                        Package = new[]
                        {
                            new Package { Packaging = packaging, PackageWeight = new PackageWeight { UnitOfMeasurement = kg, Weight = "2.50" } },
                            new Package { Packaging = packaging, PackageWeight = new PackageWeight { UnitOfMeasurement = kg, Weight = "2.50" } }
                        }
                    }
                }
            };
        }

        /// <summary>Esegue l'azione su un thread STA, come fa il gestionale, e ne rilancia gli errori.</summary>
        public static void InSta(Action azione)
        {
            Exception errore = null;
            var thread = new Thread(() =>
            {
                try { azione(); }
                catch (Exception e) { errore = e; }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "Il thread non è terminato in tempo");
            if (errore != null)
                throw new Exception(errore.Message, errore);
        }

        /// <summary>
        /// Appena la maschera è aperta sceglie servizio e packaging per descrizione e preme il
        /// pulsante; null lascia la scelta com'è.
        /// </summary>
        public static void RispondiMaschera(string servizio, string packaging, string pulsante)
        {
            EventHandler alIdle = null;
            alIdle = (s, e) =>
            {
                var frm = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == "frmDatiAggiuntivi" && f.Visible);
                if (frm == null)
                    return;
                Application.Idle -= alIdle;
                Scegli(frm, servizio, packaging, pulsante);
            };
            Application.Idle += alIdle;
        }

        public static void Scegli(Form frm, string servizio, string packaging, string pulsante)
        {
            if (servizio != null)
                ScegliVoce((ComboBox)frm.Controls["cmbTipoServizio"], servizio);
            if (packaging != null)
                ScegliVoce((ComboBox)frm.Controls["cmbTipiPackaging"], packaging);
            ((Button)frm.Controls[pulsante]).PerformClick();
        }

        private static void ScegliVoce(ComboBox combo, string descrizione)
        {
            int indice = combo.FindStringExact(descrizione);
            Assert.True(indice >= 0, descrizione);
            combo.SelectedIndex = indice;
        }
    }
}
