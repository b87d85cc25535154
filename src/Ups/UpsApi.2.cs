/*
 * Calls the UPS REST API: it gets an OAuth token, builds a shipment request as JSON, posts it, and
 * saves the returned label images to disk. Oauth stores the token in a static field that
 * InvioSpedizione sends as a Bearer header, so Oauth must run first. The token field is shared by
 * every instance. CreaJson reads the order and its site from SQL Server for the weight. The
 * shipper and recipient are literal values, apart from the account number. EsportaEtichette takes
 * the object that InvioSpedizione returns.
 */
using CorrieriLibCOM.Dinamico;
using CorrieriLibCOM.Ups.Model;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace CorrieriLibCOM.Ups
{
    public class UpsApi
    {
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _accountNumber;
        private readonly string _baseUrl;
        /// <summary>
        /// Static, so the most recent Oauth call in the process sets it for all instances. It stays
        /// null until the first Oauth call.
        /// </summary>
        private static string _Token;
        public UpsApi(string clientId, string clientSecret, string accountNumber, string baseUrl)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _accountNumber = accountNumber;
            _baseUrl = baseUrl;
        }

        /// <summary>
        /// Runs a client-credentials token request. The status code is not checked, so _Token
        /// becomes whatever AccessToken the response body deserializes to.
        /// </summary>
        public async Task Oauth()
        {
            var client = new HttpClient();

            var request = new HttpRequestMessage(HttpMethod.Post, _baseUrl + "/security/v1/oauth/token")
            {
                Content = new StringContent("grant_type=client_credentials", Encoding.UTF8, "application/x-www-form-urlencoded")
            };

            // Necessario per oauth
            var credenzialiBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{_clientId}:{_clientSecret}"));
            // The credentials are "id:secret" encoded in Base64; for an id of "a" and a secret of
            // "b", the header value is "Basic YTpi".
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credenzialiBase64);

            HttpResponseMessage response = await client.SendAsync(request);
            string json = await response.Content.ReadAsStringAsync();

            var risposta = Newtonsoft.Json.JsonConvert.DeserializeObject<OauthEsito>(json);

            _Token = risposta.AccessToken;
        }

        public string CreaJson(string idOrdine, string connectionString)
        {
            Log.Information("Ordine {id}", idOrdine);

            // Guid.Parse throws FormatException when idOrdine is not a GUID, and UpsCom returns
            // that as an error string.
            T2Documenti ordine = T2Documenti.Leggi(Guid.Parse(idOrdine), connectionString);
            TP01Cantieri cantiere = TP01Cantieri.Leggi((int)ordine.IdCantiere, connectionString);
            Log.Information("Vettore {Vettore}", ordine.Idanag);
            Log.Information("Destinazione {Dest}, idCantiere {idCantiere}", ordine.IdCantiere, cantiere.IdCantiere);
            // The invariant culture keeps a dot as the decimal separator, so 12.5 becomes "12.5"
            // and never "12,5". A null PesoTotale is boxed to null, and Convert.ToString turns
            // that into "".
            Package pack = new Package1()
            {
                PackageTypeCode = "02",
                WeightValue = Convert.ToString(ordine.PesoTotale, System.Globalization.CultureInfo.InvariantCulture),
                WeightUnit = "KGS"
            };
            //INIZIO CREAZIONE OBJ JSON
            ShipmentRequest richiesta = new ShipmentRequest();

            // Apart from the account number and the package weight, every value here is a literal.
            // No address is taken from ordine or cantiere.
            Shipment spedizione = new Shipment()
            {
                Description = "Camping card",
                Shipper = new Shipper()
                {
                    Name = "UPS TEST",
                    AttentionName = "UPS TEST",
                    TaxIdentificationNumber = _accountNumber,
                    Phone = new Phone()
                    {
                        Number = "0000000000",
                        Extension = ""
                    },
                    ShipperNumber = _accountNumber,
                    Address = new Address()
                    {
                        AddressLine = "Via Esempio 1",
                        City = "Citta Esempio",
                        StateProvinceCode = "RM",
                        PostalCode = "00100",
                        CountryCode = "IT"
                    }
                },
                ShipTo = new ShipTo()
                {
                    Name = "Test",
                    AttentionName = "Test",

                    Address = new Address()
                    {
                        AddressLine = "Via test",
                        City = "Roma",
                        PostalCode = "00181",
                        Location = "39",
                        CountryCode = "IT"
                    }
                },
                PaymentInformation = new PaymentInformation()
                {
                    Prepaid = new PaymentInformationPrepaid()
                    {
                        BillShipper = new BillShipper()
                        {
                            AccountNumber = _accountNumber
                        }
                    }
                },
                Service = new Service()
                {
                    Code = "11",
                    Description = "UPS Standard"
                },
                Package = pack

            };
            // PNG labels match the .png extension that EsportaEtichette uses when it writes the
            // decoded bytes.
            richiesta.LabelSpecification = new LabelSpecification()
            {
                LabelImageFormat = new LabelImageFormat()
                {
                    Code = "PNG"
                }
            };
            richiesta.Shipment = spedizione;

            var json_richiesta = JsonConvert.SerializeObject(richiesta, Formatting.Indented);

            return json_richiesta;

        }

        /// <summary>
        /// Any failure is rethrown as a new Exception that carries only the original message and
        /// has no InnerException, so UpsCom's "Dettaglio" suffix never applies to errors from this
        /// method.
        /// </summary>
        public async Task<ShipmentresponseRoot> InvioSpedizione(string json)
        {

            try
            {
                var client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _Token);
                var url = _baseUrl + "/api/shipments/v2409/ship";

                var content = new StringContent(
                    content: json,
                    encoding: Encoding.UTF8,
                    mediaType: "application/json"
                    );

                var response = await client.PostAsync(url, content);
                string jsonRisultato = await response.Content.ReadAsStringAsync();
                // For a non-success status, the exception message includes both the status code
                // and the raw response body.
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"UPS API Error: {response.StatusCode} - {jsonRisultato}");

                return JsonConvert.DeserializeObject<ShipmentresponseRoot>(jsonRisultato);
            }
            catch (Exception ex)
            {

                throw new Exception($"Errore durante la spedizione dell'ordine: {ex.Message}");
            }

        }


        /// <summary>
        /// Writes one PNG per package result, all to the same path built from the tracking number.
        /// With several packages, each write replaces the previous file and only the last label
        /// remains.
        /// </summary>
        public void EsportaEtichette(ShipmentresponseRoot risposta)
        {
            try
            {
                // 1. Crea un nome file unico usando il tracking number (es: Etichetta_1Z12345.png)
                string trackingNumber = risposta.ShipmentResponse.ShipmentResults.ShipmentIdentificationNumber;
                // Saved with a .png extension, the format the label request asks for.
                string percorsoCompleto = string.Format(@"C:\Dinamico\UPS\Etichetta_{0}.png", trackingNumber);

                // Crea la cartella se non esiste
                string cartella = System.IO.Path.GetDirectoryName(percorsoCompleto);
                if (!System.IO.Directory.Exists(cartella))
                    System.IO.Directory.CreateDirectory(cartella);

                foreach (var package in risposta.ShipmentResponse.ShipmentResults.PackageResults)
                {
                    // 2. UPS manda un array di Base64 per l'immagine
                    string[] arrayImmagini = package.ShippingLabel.GraphicImage;

                    // Prendiamo la prima immagine
                    string label_base64 = arrayImmagini[0];

                    // 3. Decodifica Base64 -> Byte[]
                    byte[] bytesImmagine = Convert.FromBase64String(label_base64);

                    // 4. Salva su disco
                    System.IO.File.WriteAllBytes(percorsoCompleto, bytesImmagine);
                }
            }
            catch (Exception ex)
            {

                throw new Exception("Errore nell'esportazione dell'etichetta: " + ex.Message);
            }
        }

    }

}
