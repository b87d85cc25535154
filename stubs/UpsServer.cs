// Stand-in dell'API UPS (token OAuth e spedizione), che da queste macchine non si raggiunge.
// HTTP su 127.0.0.1. Il token è un accesso simulato: qualunque id e secret non vuoti ne
// ricevono uno nuovo, che il server ricorda. La spedizione controlla il token e i campi
// essenziali della richiesta e risponde con numeri generati dalla richiesta e un'etichetta
// GIF bianca per ogni collo.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

/// <summary>
/// Serves a local HTTP imitation of the UPS token and ship endpoints. Token gives a fresh token for
/// any non-empty Basic credentials and remembers it. Spedizione accepts only remembered tokens,
/// checks a few required fields and answers with made-up tracking numbers and a blank 1x1 GIF label
/// for each package.
/// </summary>
static class UpsServer
{
    static readonly ConcurrentDictionary<string, bool> tokenEmessi = new();
    static int contatore;

    public static void Avvia(int porta)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add($"http://127.0.0.1:{porta}");
        app.MapPost("/security/v1/oauth/token", Token);
        app.MapPost("/api/shipments/v2409/ship", Spedizione);
        Console.WriteLine($"UPS stand-in su http://127.0.0.1:{porta}");
        app.Run();
    }

    static IResult Errori(int stato, params string[] messaggi)
    {
        var errori = messaggi.Select(m => new { code = stato.ToString(), message = m });
        return Results.Json(new { response = new { errors = errori } }, statusCode: stato);
    }

    static async Task<IResult> Token(HttpRequest richiesta)
    {
        var form = await richiesta.ReadFormAsync();
        string credenziali = "";
        string intestazione = richiesta.Headers.Authorization.ToString();
        if (intestazione.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            try { credenziali = Encoding.UTF8.GetString(Convert.FromBase64String(intestazione.Substring(6).Trim())); }
            catch (FormatException) { }
        }
        var parti = credenziali.Split(':', 2);
        if (form["grant_type"] != "client_credentials" || parti.Length != 2 || string.IsNullOrWhiteSpace(parti[0]) || string.IsNullOrWhiteSpace(parti[1]))
            return Errori(401, "Invalid Authentication Information.");
        string token = Guid.NewGuid().ToString("N");
        // Tokens stay valid for the life of the process and never expire, although the reply
        // advertises an expires_in.
        tokenEmessi[token] = true;
        return Results.Json(new { token_type = "Bearer", access_token = token, expires_in = "14399" });
    }

    static async Task<IResult> Spedizione(HttpRequest richiesta)
    {
        string intestazione = richiesta.Headers.Authorization.ToString();
        if (!intestazione.StartsWith("Bearer ") || !tokenEmessi.ContainsKey(intestazione.Substring(7).Trim()))
            return Errori(401, "Invalid Access Token");

        JsonNode corpo;
        try { corpo = JsonNode.Parse(await new StreamReader(richiesta.Body).ReadToEndAsync()); }
        catch (System.Text.Json.JsonException) { return Errori(400, "Invalid JSON"); }
        var spedizione = corpo?["ShipmentRequest"]?["Shipment"];
        string numeroMittente = (string)spedizione?["Shipper"]?["ShipperNumber"];
        var colli = (spedizione?["Package"] as JsonArray ?? new JsonArray()).Where(c => c != null).ToList();
        var mancanti = new List<string>();
        if (string.IsNullOrWhiteSpace(numeroMittente))
            mancanti.Add("Missing Shipper.ShipperNumber");
        if (string.IsNullOrWhiteSpace((string)spedizione?["ShipTo"]?["Address"]?["CountryCode"]))
            mancanti.Add("Missing ShipTo.Address.CountryCode");
        if (string.IsNullOrWhiteSpace((string)spedizione?["Service"]?["Code"]))
            mancanti.Add("Missing Service.Code");
        if (!colli.Any(c => !string.IsNullOrWhiteSpace((string)c["PackageWeight"]?["Weight"])))
            mancanti.Add("Missing Package with PackageWeight");
        if (mancanti.Count > 0)
            return Errori(400, mancanti.ToArray());

        double peso = colli.Sum(c => double.TryParse((string)c["PackageWeight"]?["Weight"], NumberStyles.Float, CultureInfo.InvariantCulture, out var p) ? p : 0);
        string unita = (string)colli[0]["PackageWeight"]?["UnitOfMeasurement"]?["Code"] ?? "KGS";
        string etichetta = Convert.ToBase64String(GifBianca());
        var risultatiColli = colli.Select(c => new
        {
            TrackingNumber = Numero(numeroMittente),
            ShippingLabel = new { ImageFormat = new { Code = "GIF", Description = "GIF" }, GraphicImage = etichetta }
        }).ToList();
        return Results.Json(new
        {
            ShipmentResponse = new
            {
                Response = new { ResponseStatus = new { Code = "1", Description = "Success" } },
                ShipmentResults = new
                {
                    BillingWeight = new { UnitOfMeasurement = new { Code = unita }, Weight = peso.ToString("0.0##", CultureInfo.InvariantCulture) },
                    ShipmentIdentificationNumber = Numero(numeroMittente),
                    PackageResults = risultatiColli
                }
            }
        });
    }

    static string Numero(string numeroMittente)
    {
        return "1Z" + numeroMittente.ToUpperInvariant() + Interlocked.Increment(ref contatore).ToString("D8");
    }

    // GIF89a di 1x1 pixel bianco.
    static byte[] GifBianca()
    {
        var gif = new List<byte>(Encoding.ASCII.GetBytes("GIF89a"));
        gif.AddRange(new byte[] { 1, 0, 1, 0, 0x80, 0, 0 });           // schermo 1x1, tavolozza globale di 2 colori
        gif.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, 0, 0, 0 });        // bianco, nero
        gif.AddRange(new byte[] { 0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0 });  // immagine 1x1 in 0,0
        gif.AddRange(new byte[] { 2, 2, 0x44, 0x01, 0 });              // LZW: clear, indice 0, fine
        gif.Add(0x3B);
        return gif.ToArray();
    }
}
