/*
 * Creates one UPS shipment for an order through a COM-callable method and returns the shipment
 * identification number, or an error string. Each call forces TLS 1.2, rebuilds the global Serilog
 * file logger, and builds a UpsApi whose base URL comes from the UPS_BASE_URL environment variable
 * or falls back to the UPS online tools host. It then runs Oauth, CreaJson, InvioSpedizione and
 * EsportaEtichette in that order. Oauth has to come first because the shipment call sends the
 * token it stores. Any exception is returned as text starting with "ERRORE: " instead of being
 * thrown to the COM caller.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CorrieriLibCOM.Ups;
using Serilog;


namespace CorrieriCOM
{
    [Guid("E2C42115-6B61-4E43-B4B1-3F4A19B6E7B1")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUpsCom
    {
        /// <summary>
        /// A dual interface, so COM clients can call this method both early-bound and late-bound.
        /// </summary>
        string InviaSpedizione(string apiKey, string apiSecret, string accountNumber, string idOrdine, string connectionString);
    }

    [Guid("D9E94A73-0E05-4E8B-92ED-23AC89F8152F")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class UpsCom : IUpsCom
    {
        public string InviaSpedizione(string apiKey, string apiSecret, string accountNumber, string idOrdine, string connectionString)
        {
            try
            {
                // This assignment is process-wide, so it also affects every other connection the
                // process opens afterwards.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                //LOG FILE CONFIGURATION//
                string percorsoLog = @"C:\Dinamico\log\ups test.txt";

                // Replaces the global logger on every call, closing the previous one first. Files
                // roll daily, are capped at 1 GiB each (1073741824 bytes) and the last 31 are kept.
                Log.CloseAndFlush();
                Log.Logger = new LoggerConfiguration()
                    .WriteTo.File(
                        percorsoLog,
                        restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                        fileSizeLimitBytes: 1073741824,
                        outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                        rollingInterval: RollingInterval.Day,
                        retainedFileCountLimit: 31)
                    .CreateLogger();

                var api = new UpsApi(apiKey, apiSecret, accountNumber, Environment.GetEnvironmentVariable("UPS_BASE_URL") ?? "https://onlinetools.ups.com");

                // Blocks until the async call finishes because the COM method is synchronous;
                // GetResult rethrows the original exception rather than an AggregateException.
                api.Oauth().GetAwaiter().GetResult();
                String jsonRichiesta = api.CreaJson(idOrdine, connectionString);

                // Writes the whole request body to the log, including the account number that
                // CreaJson places in it.
                Log.Information(jsonRichiesta);

                var esito = api.InvioSpedizione(jsonRichiesta).GetAwaiter().GetResult();
                api.EsportaEtichette(esito);
                return esito.ShipmentResponse.ShipmentResults.ShipmentIdentificationNumber;
            }
            catch (Exception e)
            {


                string messaggioErrore = e.Message;

                // Aggiunge il dettaglio dell'eccezione interna, se presente
                if (e.InnerException != null)
                {
                    // Only one level of inner exception is added, so deeper causes do not appear
                    // in the returned text.
                    messaggioErrore += " | Dettaglio: " + e.InnerException.Message;
                }

                // Restituiamo una stringa che inizia con "ERRORE:" così il chiamante riconosce l'errore
                return "ERRORE: " + messaggioErrore;
            }

        }


    }

}
