/*
 * Builds a UPS shipment request from an order document read from the database, lets the user
 * review it in a dialog, posts it to the UPS shipping endpoint and saves the returned label
 * images. CreaJson produces the JSON, Oauth fills AccessToken from the client credentials,
 * InvioSpedizione sends the JSON with that token and returns the parsed reply, and
 * EsportaEtichette writes each package label to the desktop and opens it. BaseUrl, AccountNumber
 * and AccessToken are per-instance state shared by these calls. The second namespace holds the
 * plain classes that Newtonsoft.Json maps to and from the request and reply bodies, plus fixed
 * lists of service and packaging codes.
 */
using CorrieriLibCOM.Dinamico;
using CorrieriLibCOM.Ups.Maschere;
using CorrieriLibCOM.Ups.Model;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CorrieriLibCOM.Ups
{


    /// <summary>
    /// Each instance carries its own credentials, account number, endpoint base and token, since
    /// nothing here is static; two instances never share a token.
    /// </summary>
    public class UpsApi
    {
        private string ClientId { get; set; }

        private string ClientSecret { get; set; }

        /// <summary>
        /// Basic-auth value for the token call, built as "id:secret" in UTF-8 and then Base64, e.g.
        /// id "a" and secret "b" give "a:b" and then "YTpi". It is null when either part is null,
        /// empty or whitespace, and Oauth then sends "Basic " with nothing after it, because
        /// concatenating null adds no text.
        /// </summary>
        private string Credentials
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ClientId) || string.IsNullOrWhiteSpace(ClientSecret))
                    return null;
                return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{ClientId}:{ClientSecret}"));
            }
        }

        /// <summary>
        /// Used twice in CreaJson: as the shipper number and as the account in the payment charge,
        /// whichever branch is taken.
        /// </summary>
        private string AccountNumber { get; set; }
        /// <summary>
        /// Read again on every call, so changing it after construction affects the next token or
        /// shipment request.
        /// </summary>
        public string BaseUrl { get; set; }  // base URL configurabile

        /// <summary>
        /// Stores the values as given with no checks; an empty id or secret only shows up later as
        /// a missing Credentials value.
        /// </summary>
        public UpsApi(string clientId, string clientSecret, string accountNumber, string baseUrl = "https://wwwcie.ups.com")
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            AccountNumber = accountNumber;
            BaseUrl = baseUrl;
        }

        #region OAUTH
        /// <summary>
        /// Set only by Oauth when the token reply has no error list, and otherwise left at its
        /// previous value (null at first). Because it is public, a caller can also set a token
        /// obtained elsewhere.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// The token request goes to BaseUrl, like the shipment call. InvioSpedizione sends
        /// whatever AccessToken holds, so this must be awaited first.
        /// </summary>
        public async Task Oauth()
        {
            // The token path is appended to BaseUrl, so the token and the shipment always go to
            // the same host.
            string url = Estensioni.UrlCombine(BaseUrl, "/security/v1/oauth/token");

            // A fresh client is created and disposed on every call, so no connection or header
            // state carries over between calls.
            using (HttpClient client = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    request.Headers.Add("Authorization", "Basic " + Credentials);

                    // The form body holds only grant_type=client_credentials; the client id and
                    // secret travel in the Authorization header, not in the form.
                    var formData = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("grant_type", "client_credentials"),
                    });
                    request.Content = formData;

                    // The HTTP status is not checked here: the body is parsed either way, and a
                    // failure is detected only through the response.errors field of the JSON.
                    var response = await client.SendAsync(request).ConfigureAwait(false);
                    var jsonString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    TokenResponse tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(jsonString);
                    // On an error list, each entry is written to the console and the method
                    // returns normally without touching AccessToken, so the caller sees no
                    // exception and a stale or null token stays in place.
                    if (tokenResponse.response != null && tokenResponse.response.errors != null)
                    {
                        foreach (var error in tokenResponse.response.errors)
                        {
                            Console.WriteLine($"Error {error.code}: {error.message}");
                        }
                        return;
                    }
                    // Replaces any earlier token; no expiry is stored, so the token is kept until
                    // the next successful Oauth call.
                    AccessToken = tokenResponse.access_token;


                }
            }



        }

        #endregion OAUTH
        #region Spedizione
        /// <summary>
        /// Sends the given JSON unchanged, normally the output of CreaJson, with AccessToken as a
        /// bearer token, and returns the parsed reply for the caller to inspect and pass to
        /// EsportaEtichette.
        /// </summary>
        public async Task<ShipmentresponseRoot> InvioSpedizione(string json)
        {
            // The API version and query string are part of this fixed path and are sent literally
            // on every call.
            string url = Estensioni.UrlCombine(BaseUrl, "/api/shipments/v2409/ship?additionaladdressvalidation=string");

            using (HttpClient client = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    // Intestazioni HTTP
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                    // The string is sent as UTF-8 with the JSON content type and is not parsed or
                    // validated before sending.
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    request.Content = content;

                    var response = await client.SendAsync(request).ConfigureAwait(false);
                    string jsonString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // A non-success status throws with the raw body before it is parsed. A success
                // status whose body still lists errors is logged, and the parsed object is
                // returned to the caller.
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"UPS API Error: {response.StatusCode} - {jsonString}");

                    // Parsing happens only after a success status, so callers never receive a
                    // reply object for a failed HTTP status.
                    var parsed = JsonConvert.DeserializeObject<ShipmentresponseRoot>(jsonString);

                // Both ShipmentResponse and response can come back in a successful reply; the
                // caller has to check ShipmentResponse before using it, as EsportaEtichette does.
                if (parsed.response != null && parsed.response.errors != null)
                    {
                        foreach (var error in parsed.response.errors)
                        {
                            Console.WriteLine($"Error {error.code}: {error.message}");
                        }
                    }
                    return parsed;


                }
            }


        }
        #endregion Spedizione

        // Preparazione dati per creazione richiesta
        private HashSet<string> paesiUE = new HashSet<string>
{
    "AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "ES", "FI", "FR", "GR",
    "HR", "HU", "IE", "IT", "LT", "LU", "LV", "MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK"
}; // Codici di nazioni dell'Unione Europea

        /// <summary>
        /// Reads the document by id, then its customer, optional destination site, customer contact
        /// and company data, and builds a complete shipment request from them. The request is shown
        /// in a dialog for editing and then returned as indented JSON. Nothing is sent here, and no
        /// token is needed.
        /// </summary>
        public string CreaJson(string idDoc, string connectionString)
        {
            // The id must be a Guid string; a bad format throws FormatException and null throws
            // ArgumentNullException, before anything is read.
            Guid _idDoc = new Guid(idDoc);
            Log.Information("Ordine {id}", idDoc);
            T2Documenti _dati = T2Documenti.Leggi(_idDoc, connectionString);
            T0Anagrafica _anag = T0Anagrafica.Leggi(_dati.Idanag, connectionString);
            Log.Information("Vettore {Vettore}", _dati.Idanag);
            // When the document has no site id, _cant stays a freshly constructed object, so the
            // later "site ?? customer" chains fall back to the customer record only where a site
            // field is null.
            TP01Cantieri _cant = new TP01Cantieri(); if (_dati.IdCantiere.HasValue) _cant = TP01Cantieri.Leggi(_dati.IdCantiere.Value, connectionString);
            Log.Information("Destinazione {Dest}, idCantiere {idCantiere}", _dati.IdCantiere, _cant.IdCantiere);
            // Contacts are looked up by the customer id from the document, the same key used for
            // the customer record.
            T0AnagraficaContatti _cont = T0AnagraficaContatti.Leggi(_dati.Idanag, connectionString);
            DatiAzienda _azi = DatiAzienda.Leggi(connectionString);

            #region Package dimensions
            // One package per parcel, with a null parcel count giving a single package. A count of
            // zero gives an empty array, so the loop adds nothing and the request carries no
            // packages.
            Package[] packages = new Package[_dati.Ncolli.GetValueOrDefault(1)];
            for (int i = 0; i < packages.Length; i++)
            {
                // Every package gets the same description and packaging code "02", which is the
                // customer-supplied package in ElencoPackaging. The total weight is split evenly
                // and formatted with two decimals in the invariant culture, so the separator is
                // always a dot: 12 kg over 3 parcels gives "4.00" each, and a null total gives
                // "0.00".
                packages[i] = new Package()
                {
                    Description = PreparaCampoUps(_dati.Note, 35, "Merce"),
                    Packaging = new Packaging { Code = "02", Description = "Customer Supplied Package" },
                    PackageWeight = new PackageWeight
                    {
                        UnitOfMeasurement = new UnitOfMeasurement { Code = "KGS", Description = "Chilogrammi" },
                        Weight = (_dati.PesoTotale.GetValueOrDefault() / packages.Length).ToString("F2", System.Globalization.CultureInfo.InvariantCulture)

                    }
                };
            }
            #endregion Package dimensions

            #region Reference numbers
            // Two reference slots are always sent, and the first letter of the document type
            // decides which one gets the document number: "B" puts it first, "F" puts it second,
            // and any other type fills both with "0". Numbers are cut to 35 characters.
            ReferenceNumbers[] referenceNumber;
            if (_dati.TipoDoc.StartsWith("B"))
            { 
                referenceNumber = new ReferenceNumbers[] {
                    new ReferenceNumbers { Value = PreparaCampoUps(_dati.Ndoc.ToString(), 35, "") },
                    new ReferenceNumbers { Value = "0" }
                };
            }
            else if (_dati.TipoDoc.StartsWith("F"))
            {
                referenceNumber = new ReferenceNumbers[] {
                    new ReferenceNumbers { Value = "0" },
                    new ReferenceNumbers { Value = PreparaCampoUps(_dati.Ndoc.ToString(), 35, "") },
                };
            }
            else
                referenceNumber = new ReferenceNumbers[] {
                    new ReferenceNumbers { Value = "0" },
                    new ReferenceNumbers { Value = "0" },
            };
            #endregion Reference numbers

            #region payment info
            // --- Recupero nazione e verifica UE ---
            bool isEU = false;
            // The site country wins over the customer country, using the same order as the ShipTo
            // address below, so billing and destination agree.
            string nazione = _cant?.CodNazione ?? _anag?.Nazione;
            // A null or empty country leaves isEU false, so such shipments take the non-EU branch.
            if (!string.IsNullOrEmpty(nazione))
            {
                // The set uses the default case-sensitive string comparison, so only upper-case
                // two-letter codes match; "it" would be treated as non-EU.
                isEU = paesiUE.Contains(nazione); // nazione è "CodiceISO2"
            }

            // --- Costruzione PaymentInformation ---
            var paymentInfoCharges = new List<ShipmentCharge>();
            // EU destinations are billed with type "01" to the shipper account. Others use type
            // "02" with a BillReceiver that carries the same AccountNumber plus the destination
            // country and postal code. Only one of BillShipper and BillReceiver is ever set.
            if (isEU)
            {
                // account per EU
                paymentInfoCharges.Add(new ShipmentCharge
                {
                    Type = "01",
                    BillShipper = new BillShipper { AccountNumber = AccountNumber }
                });
            }
            else
            {
                // account per Extra-UE
                paymentInfoCharges.Add(new ShipmentCharge
                {
                    Type = "02",
                    BillReceiver = new BillReceiver
                    {
                        AccountNumber = AccountNumber,
                        Address = new Address
                        {
                            CountryCode = _cant.CodNazione ?? _anag.Nazione,
                            PostalCode = _cant.CAP ?? _anag.Cap
                        }
                    }
                });
            }
            #endregion payment info

            // Shipper and ShipFrom are both filled from the company data with the country fixed to
            // "IT", while ShipTo prefers site fields and falls back to the customer's. Text goes
            // through PreparaCampoUps with limits of 50 for the shipment description, 35 for names
            // and address lines, and 30 for cities. The service starts as code "07", and labels
            // are requested as GIF, which matches the .gif files EsportaEtichette writes.
            var request = new ShipmentRequestRoot
            {
                ShipmentRequest = new ShipmentRequest
                {
                    Request = new Request
                    {
                        SubVersion = "1801",
                        RequestOption = "nonvalidate",
                        TransactionReference = new TransactionReference
                        {
                            CustomerContext = ""
                        }
                    },
                    Shipment = new Model.Shipment
                    {
                        Description = PreparaCampoUps(_dati.Note, 50, "Merce"), // shipment description, nella maschera
                        Shipper = new Shipper
                        {
                            Name = PreparaCampoUps(_azi?.RagioneSociale, 35, "Mittente"),
                            AttentionName = PreparaCampoUps("Luca Bianchi", 35, ""),
                            TaxIdentificationNumber = _azi?.PartitaIva,
                            Phone = new Model.Phone
                            {
                                Number = _azi?.NumeroTelefono,
                                Extension = ""
                            },
                            ShipperNumber = AccountNumber,
                            FaxNumber = _azi?.NumeroFax,
                            Address = new Model.Address
                            {
                                AddressLine = PreparaCampoUps(_azi?.Indirizzo, 35, ""),
                                City = PreparaCampoUps(_azi?.Località, 30, ""),
                                StateProvinceCode = _azi?.Prov,
                                PostalCode = _azi?.CAP,
                                CountryCode = "IT"
                            }
                        },
                        ReferenceNumber = referenceNumber,
                        ShipTo = new ShipTo
                        {
                            Name = PreparaCampoUps(_cant?.Descrizione ?? _anag?.NomeBreve, 35, "Destinatario"),
                            AttentionName = PreparaCampoUps(_anag?.NomeBreve, 35, "Destinatario"),
                            Phone = new Model.Phone
                            {
                                Number = _cont?.Telefono1 ?? _anag.NumeroTelefono
                            },
                            Address = new Model.Address
                            {
                                AddressLine = PreparaCampoUps(_cant?.Indirizzo ?? _anag.Indirizzo, 35, ""),
                                City = PreparaCampoUps(_cant?.Loc ?? _anag.Località, 30, ""),
                                StateProvinceCode = _cant?.Provincia ?? _anag.Provincia,
                                PostalCode = _cant?.CAP ?? _anag.Cap,
                                CountryCode = _cant?.CodNazione ?? _anag.Nazione
                            },
                            Residential = ""
                        },
                        
                        ShipFrom = new ShipFrom
                        { 
                            Name = PreparaCampoUps(_azi?.RagioneSociale, 35, "Mittente"),
                            AttentionName = PreparaCampoUps(_azi?.RagioneSociale, 35, "Mittente"),
                            Phone = new Model.Phone
                            {
                                Number = _azi?.NumeroTelefono
                            },
                            FaxNumber = _azi?.NumeroFax,
                            Address = new Model.Address
                            {
                                AddressLine = PreparaCampoUps(_azi?.Indirizzo, 35, ""),
                                City = PreparaCampoUps(_azi?.Località, 30, ""),
                                StateProvinceCode = _azi?.Prov,
                                PostalCode = _azi?.CAP,
                                CountryCode = "IT"
                            }
                        },
                        PaymentInformation = new PaymentInformation
                        {
                            ShipmentCharge = paymentInfoCharges.ToArray()
                        },
                        Service = new Service
                        {
                            Code = "07",// service code selezionato dalla maschera
                            Description = "Express" 
                        },
                        Package = packages
                    },
                    LabelSpecification = new LabelSpecification
                    {
                        LabelImageFormat = new LabelImageFormat
                        {
                            Code = "GIF",
                            Description = "GIF"
                        },
                        HTTPUserAgent = "Mozilla/4.5"
                    },

                }
            };

            // The dialog works on the built request; only an OK result replaces it with the
            // dialog's version. Cancel or closing the window keeps the original and still returns
            // its JSON, so dismissing the dialog does not stop the shipment from being built.
            using (frmDatiAggiuntivi frm = new frmDatiAggiuntivi(request))
            {
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    request = frm.request;
                }
            }
            // With default serializer settings, null properties such as the unused BillShipper or
            // BillReceiver are written as JSON nulls rather than left out.
            string json = JsonConvert.SerializeObject(request, Formatting.Indented);

            return json;
        }
        /// <summary>
        /// Does nothing when the reply has no ShipmentResponse, such as a reply that only carries
        /// errors. Otherwise each package label is decoded from Base64, written to the desktop as
        /// "&lt;tracking&gt;.gif", overwriting any file of that name, and opened. Only the
        /// per-package work is inside the try, so one bad label is logged and the loop moves on to
        /// the next.
        /// </summary>
        public void EsportaEtichette(ShipmentresponseRoot response)
        {
            if (response.ShipmentResponse == null)
                return;
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            foreach (var package in response.ShipmentResponse.ShipmentResults.PackageResults)
            {
                // Packages without a tracking number all map to "label.gif", so each one
                // overwrites the previous one.
                string trackingNumber = string.IsNullOrEmpty(package.TrackingNumber) ? "label" : package.TrackingNumber;
                string fileName = $"{trackingNumber}.gif";
                string fullPath = Path.Combine(desktopPath, fileName);

                try
                {

                    // A missing label, or a string that is not valid Base64, throws here and is
                    // caught below, so that package gets no file.
                    byte[] imageBytes = Convert.FromBase64String(package.ShippingLabel.GraphicImage);
                    File.WriteAllBytes(fullPath, imageBytes);
                    Console.WriteLine($"Etichetta salvata in: {fullPath}");
                    // Opening the file sits in the same try, so a failure to open it is logged
                    // just like a failed write, after the file has already been saved.
                    Process.Start(fullPath);

                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Errore durante il salvataggio dell'etichetta {trackingNumber}: {ex.Message}");
                }
            }
        }
        /// <summary>
        /// Null or whitespace input gives the fallback; other input is trimmed, cut to the limit
        /// and trimmed again, so a cut never leaves a trailing space. For example, "  Via Roma 1  "
        /// with 35 gives "Via Roma 1", and "ABC DEF" with 4 gives "ABC " and then "ABC". The
        /// fallback is cut to the limit but not trimmed.
        /// </summary>
        private static string PreparaCampoUps(string valore, int lunghezzaMassima, string fallback = "")
        {
            string v = string.IsNullOrWhiteSpace(valore) ? fallback : valore.Trim();
            if (v.Length > lunghezzaMassima)
                v = v.Substring(0, lunghezzaMassima).Trim();
            return v;
        }
    }
}

namespace CorrieriLibCOM.Ups.Model
{
    #region

    /// <summary>
    /// Error list found under the "response" key of both the token reply and the shipment reply.
    /// </summary>
    public class ErrorResponse
    {
        public ErroriAPI[] errors { get; set; }
    }

    public class ErroriAPI
    {
        public string code { get; set; }
        public string message { get; set; }
    }

    #endregion Risposta

    /// <summary>
    /// Top-level wrapper, so the serialized body starts with a single "ShipmentRequest" key.
    /// </summary>
    public class ShipmentRequestRoot
    {
        public ShipmentRequest ShipmentRequest { get; set; }
    }

    public class ShipmentRequest
    {
        public Request Request { get; set; }
        public Shipment Shipment { get; set; }
        public LabelSpecification LabelSpecification { get; set; }
    }

    /// <summary>
    /// The token reply. The lower-case names are the JSON keys and must stay as they are.
    /// </summary>
    public class TokenResponse
    {
        public string access_token { get; set; }
        public ErrorResponse response { get; set; }
    }

    public class UPSSecurity
    {
        public UsernameToken UsernameToken { get; set; }
        public ServiceAccessToken ServiceAccessToken { get; set; }
    }

    public class UsernameToken
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class ServiceAccessToken
    {
        public string AccessLicenseNumber { get; set; }
    }

    /// <summary>
    /// Carries the sub-version and request option strings that CreaJson sets to fixed values.
    /// </summary>
    public class Request
    {
        public string SubVersion { get; set; }
        public string RequestOption { get; set; }
        public TransactionReference TransactionReference { get; set; }
    }

    public class TransactionReference
    {
        public string CustomerContext { get; set; }
    }
    /// <summary>
    /// The success part of a shipment reply; PackageResults is the list EsportaEtichette iterates,
    /// one entry per returned package.
    /// </summary>
    public class Shipmentresults
    {
        public Shipmentcharges ShipmentCharges { get; set; }
        public Billingweight BillingWeight { get; set; }
        public string ShipmentIdentificationNumber { get; set; }
        public Packageresult[] PackageResults { get; set; }
    }    
    #region PEZZI PER RICHIESTA
    /// <summary>
    /// Property names serialize as written, so they must match the keys UPS expects;
    /// ReferenceNumber and Package are arrays even when they hold a single item.
    /// </summary>
    public class Shipment
    {
        public string Description { get; set; }
        public Shipper Shipper { get; set; }
        public ReferenceNumbers[] ReferenceNumber { get; set; }
        public ShipTo ShipTo { get; set; }
        public ShipFrom ShipFrom { get; set; }
        public PaymentInformation PaymentInformation { get; set; }
        public Service Service { get; set; }
        public Package[] Package { get; set; }
    }

    public class Shipper
    {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public Phone Phone { get; set; }
        public string ShipperNumber { get; set; }
        public string FaxNumber { get; set; }
        public Address Address { get; set; }
    }

    /// <summary>
    /// Residential is a string, not a flag; CreaJson sends it empty.
    /// </summary>
    public class ShipTo
    {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public Phone Phone { get; set; }
        public Address Address { get; set; }
        public string Residential { get; set; }
    }

    public class ShipFrom
    {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public Phone Phone { get; set; }
        public string FaxNumber { get; set; }
        public Address Address { get; set; }
    }

    /// <summary>
    /// Shared by the shipper, recipient, ship-from and bill-receiver sections.
    /// </summary>
    public class Address
    {
        public string AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    public class Package
    {
        public string Description { get; set; }
        public Packaging Packaging { get; set; }
        public PackageWeight PackageWeight { get; set; }
    }

    public class ReferenceNumbers
    {
        public string Value { get; set; }
    }

    public class Phone
    {
        public string Number { get; set; }
        public string Extension { get; set; }
    }

    public class PaymentInformation
    {
        public ShipmentCharge[] ShipmentCharge { get; set; }
    }

    /// <summary>
    /// CreaJson sets Type together with exactly one of the two billing objects; the other stays
    /// null.
    /// </summary>
    public class ShipmentCharge
    {
        public string Type { get; set; }
        public BillShipper BillShipper { get; set; }
        public BillReceiver BillReceiver { get; set; }
    }

    public class BillShipper
    {
        public string AccountNumber { get; set; }
    }
    public class BillReceiver
    {
        public string AccountNumber { get; set; }
        public Address Address { get; set; }
    }
    public class Service
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class Packaging
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class PackageWeight
    {
        public UnitOfMeasurement UnitOfMeasurement { get; set; }
        /// <summary>
        /// Kept as text so the two-decimal, dot-separated form built in CreaJson is sent exactly.
        /// </summary>
        public string Weight { get; set; }
    }

    public class UnitOfMeasurement
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class LabelSpecification
    {
        public LabelImageFormat LabelImageFormat { get; set; }
        public string HTTPUserAgent { get; set; }
    }

    public class LabelImageFormat
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
    #endregion PEZZI PER RICHIESTA


    #region elenchi disponibili

    /// <summary>
    /// Fixed code and description pairs for services and packaging, exposed as public lists.
    /// </summary>
    public static class Elenchi
    {
        #region elenco servizi disponibili

        /// <summary>
        /// Code "07" is the service CreaJson puts in every new request.
        /// </summary>
        public static readonly List<Service> ElencoServizi = new List<Service>
    {
        new Service { Code = "07", Description = "Express" },
        new Service { Code = "11", Description = "UPS Standard" },
        new Service { Code = "13", Description = "Next Day Air Saver" },
        new Service { Code = "54", Description = "Express Plus" },
        new Service { Code = "65", Description = "UPS Saver" },
        new Service { Code = "74", Description = "UPS Express®12:00" }
    };
        /// <summary>
        /// Linear search with exact, case-sensitive equality that returns the first match, or null
        /// when no code matches. The returned object is the shared instance held in the list, so
        /// changing it changes the list entry.
        /// </summary>
        public static Service GetByCode(string code)
        {
            foreach (var service in ElencoServizi)
            {
                if (service.Code == code)
                    return service;
            }
            return null;

        }

        #endregion elenco servizi disponibili

        /// <summary>
        /// Codes are strings, and some contain letters ("2a" to "2c"), so they must not be treated
        /// as numbers; "02" is the one CreaJson uses.
        /// </summary>
        public static readonly List<Packaging> ElencoPackaging = new List<Packaging>
        {
            new Packaging { Code = "01", Description = "UPS Letter" },
            new Packaging { Code = "02", Description = "Customer Supplied Package" },
            new Packaging { Code = "03", Description = "Tube" },
            new Packaging { Code = "04", Description = "PAK" },
            new Packaging { Code = "21", Description = "UPS Express Box" },
            new Packaging { Code = "24", Description = "UPS 25KG Box" },
            new Packaging { Code = "25", Description = "UPS 10KG Box" },
            new Packaging { Code = "30", Description = "Pallet" },
            new Packaging { Code = "2a", Description = "Small Express Box" },
            new Packaging { Code = "2b", Description = "Medium Express Box" },
            new Packaging { Code = "2c", Description = "Large Express Box" },
            new Packaging { Code = "56", Description = "Flats" },
            new Packaging { Code = "57", Description = "Parcels" },
            new Packaging { Code = "58", Description = "BPM" },
            new Packaging { Code = "59", Description = "First Class" },
            new Packaging { Code = "60", Description = "Priority" },
            new Packaging { Code = "61", Description = "Machineables" },
            new Packaging { Code = "62", Description = "Irregulars" },
            new Packaging { Code = "63", Description = "Parcel Post" },
            new Packaging { Code = "64", Description = "BPM Parcel" },
            new Packaging { Code = "65", Description = "Media Mail" },
            new Packaging { Code = "66", Description = "BPM Flat" },
            new Packaging { Code = "67", Description = "Standard Flat" }
        };

    }

    #endregion elenco servizi disponibili


    #region Risposta

    /// <summary>
    /// A shipment reply fills ShipmentResponse on success or response with an error list, and both
    /// may be null, so callers check each one before use.
    /// </summary>
    public class ShipmentresponseRoot
    {
        public Shipmentresponse ShipmentResponse { get; set; }
        public ErrorResponse response { get; set; }
    }

    public class Shipmentresponse
    {
        public Response Response { get; set; }
        public Shipmentresults ShipmentResults { get; set; }
    }

    public class Response
    {
        public Responsestatus ResponseStatus { get; set; }
        public Transactionreference TransactionReference { get; set; }
    }

    public class Responsestatus
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class Transactionreference
    {
        public string CustomerContext { get; set; }
    }

    public class Shipmentcharges
    {
        public Baseservicecharge BaseServiceCharge { get; set; }
        public Transportationcharges TransportationCharges { get; set; }
        public Itemizedcharge[] ItemizedCharges { get; set; }
        public Serviceoptionscharges ServiceOptionsCharges { get; set; }
        public Totalcharges TotalCharges { get; set; }
    }

    public class Baseservicecharge
    {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    public class Transportationcharges
    {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    public class Serviceoptionscharges
    {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    public class Totalcharges
    {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    public class Itemizedcharge
    {
        public string Code { get; set; }
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    public class Billingweight
    {
        public Unitofmeasurement UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    public class Unitofmeasurement
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// One per shipped package; ShippingLabel carries the Base64 image that EsportaEtichette
    /// decodes.
    /// </summary>
    public class Packageresult
    {
        public string TrackingNumber { get; set; }
        public Serviceoptionscharges1 ServiceOptionsCharges { get; set; }
        public Shippinglabel ShippingLabel { get; set; }
    }

    /// <summary>
    /// Same shape as Serviceoptionscharges, kept as a separate type for the package-level charges.
    /// </summary>
    public class Serviceoptionscharges1
    {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    /// <summary>
    /// GraphicImage holds the label as Base64 in the format requested, which is GIF in CreaJson;
    /// HTMLImage is not read by this code.
    /// </summary>
    public class Shippinglabel
    {
        public Imageformat ImageFormat { get; set; }
        public string GraphicImage { get; set; }
        public string HTMLImage { get; set; }
    }

    public class Imageformat
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
    #endregion Risposta

}
