/*
 * Dialog that loads shared lists into two binding sources, lets the user pick a service and a
 * packaging, and on confirm writes both into the shipment request it was given; cancelling leaves
 * that request untouched.
 */
using System;
using System.Windows.Forms;
using CorrieriLibCOM.Ups.Model;
using Serilog;

namespace CorrieriLibCOM.Ups.Maschere
{
    /// <summary>
    /// Maschera Windows Form che permette di impostare i dettagli aggiuntivi da inviare a UPS (tipo di servizio e
    /// tipo di packaging dei pacchi).
    /// </summary>
    public partial class frmDatiAggiuntivi : Form
    {
        #region Properties

        public ShipmentRequestRoot request;

        /// <summary>
        /// Null when the list is empty, because Current is then null.
        /// </summary>
        public Service ServizioCorrente =>
            bsTipiServizio?.Current as Service;

        public Packaging PackagingCorrente =>
            bsTipiPackaging?.Current as Packaging;

        #endregion Properties

        public frmDatiAggiuntivi(ShipmentRequestRoot richiesta)
        {
            request = richiesta;
            
            // Must run before the two fills, which use the binding sources it creates.
            InitializeComponent();

            PopolaServizi();

            PopolaPackaging();
        }

        private void PopolaServizi()
        {
            bsTipiServizio.DataSource = Elenchi.ElencoServizi;

            bsTipiServizio.Position = 0;
        }

        private void PopolaPackaging()
        {
            bsTipiPackaging.DataSource = Elenchi.ElencoPackaging;

            // Preselects the second packaging entry, whereas services start at the first.
            bsTipiPackaging.Position = 1;
        }

        private void btnConferma_Click(
            object sender,
            EventArgs e)
        {
            request.ShipmentRequest.Shipment.Service = this.ServizioCorrente;
            
            // Every package gets the same packaging object, so one choice covers the whole
            // shipment.
            foreach (var pacco in request.ShipmentRequest.Shipment.Package)
            {
                pacco.Packaging = this.PackagingCorrente;
            }
            
            DialogResult = DialogResult.OK;
        }

        private void btnAnnulla_Click(
            object sender,
            EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
