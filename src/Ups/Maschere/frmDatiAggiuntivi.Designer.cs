using System;
using System.Drawing;
using System.Windows.Forms;

namespace CorrieriLibCOM.Ups.Maschere
{
    partial class frmDatiAggiuntivi
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cmbTipoServizio;
        private System.Windows.Forms.Label lblTipoServizio;
        private System.Windows.Forms.ComboBox cmbTipiPackaging;
        private System.Windows.Forms.Label lblTipiPackaging;
        private System.Windows.Forms.Button btnConferma;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.BindingSource bsTipiServizio;
        private System.Windows.Forms.BindingSource bsTipiPackaging;

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbTipoServizio = new System.Windows.Forms.ComboBox();
            this.bsTipiServizio = new System.Windows.Forms.BindingSource(this.components);
            this.lblTipoServizio = new System.Windows.Forms.Label();
            this.cmbTipiPackaging = new System.Windows.Forms.ComboBox();
            this.bsTipiPackaging = new System.Windows.Forms.BindingSource(this.components);
            this.lblTipiPackaging = new System.Windows.Forms.Label();
            this.btnConferma = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.bsTipiServizio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTipiPackaging)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbTipoServizio
            // 
            this.cmbTipoServizio.DataSource = this.bsTipiServizio;
            this.cmbTipoServizio.DisplayMember = "Description";
            this.cmbTipoServizio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoServizio.FormattingEnabled = true;
            this.cmbTipoServizio.Location = new System.Drawing.Point(15, 30);
            this.cmbTipoServizio.Name = "cmbTipoServizio";
            this.cmbTipoServizio.Size = new System.Drawing.Size(225, 21);
            this.cmbTipoServizio.TabIndex = 1;
            this.cmbTipoServizio.ValueMember = "Code";
            // 
            // bsTipiServizio
            // 
            this.bsTipiServizio.DataSource = typeof(CorrieriLibCOM.Ups.Model.Service);
            // 
            // lblTipoServizio
            // 
            this.lblTipoServizio.AutoSize = true;
            this.lblTipoServizio.Location = new System.Drawing.Point(12, 13);
            this.lblTipoServizio.Name = "lblTipoServizio";
            this.lblTipoServizio.Size = new System.Drawing.Size(80, 13);
            this.lblTipoServizio.TabIndex = 2;
            this.lblTipoServizio.Text = "Tipo di servizio:";
            // 
            // cmbTipiPackaging
            // 
            this.cmbTipiPackaging.DataSource = this.bsTipiPackaging;
            this.cmbTipiPackaging.DisplayMember = "Description";
            this.cmbTipiPackaging.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipiPackaging.FormattingEnabled = true;
            this.cmbTipiPackaging.Location = new System.Drawing.Point(15, 95);
            this.cmbTipiPackaging.Name = "cmbTipiPackaging";
            this.cmbTipiPackaging.Size = new System.Drawing.Size(225, 21);
            this.cmbTipiPackaging.TabIndex = 3;
            this.cmbTipiPackaging.ValueMember = "Code";
            // 
            // bsTipiPackaging
            // 
            this.bsTipiPackaging.DataSource = typeof(CorrieriLibCOM.Ups.Model.Packaging);
            // 
            // lblTipiPackaging
            // 
            this.lblTipiPackaging.AutoSize = true;
            this.lblTipiPackaging.Location = new System.Drawing.Point(12, 78);
            this.lblTipiPackaging.Name = "lblTipiPackaging";
            this.lblTipiPackaging.Size = new System.Drawing.Size(95, 13);
            this.lblTipiPackaging.TabIndex = 4;
            this.lblTipiPackaging.Text = "Tipo di packaging:";
            // 
            // btnConferma
            // 
            this.btnConferma.Location = new System.Drawing.Point(337, 187);
            this.btnConferma.Name = "btnConferma";
            this.btnConferma.Size = new System.Drawing.Size(92, 36);
            this.btnConferma.TabIndex = 5;
            this.btnConferma.Text = "Conferma";
            this.btnConferma.UseVisualStyleBackColor = true;
            this.btnConferma.Click += new System.EventHandler(this.btnConferma_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Location = new System.Drawing.Point(239, 187);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(92, 36);
            this.btnAnnulla.TabIndex = 6;
            this.btnAnnulla.Text = "Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
            // 
            // frmDatiAggiuntivi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 231);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnConferma);
            this.Controls.Add(this.lblTipiPackaging);
            this.Controls.Add(this.cmbTipiPackaging);
            this.Controls.Add(this.lblTipoServizio);
            this.Controls.Add(this.cmbTipoServizio);
            this.MaximumSize = new System.Drawing.Size(450, 270);
            this.MinimumSize = new System.Drawing.Size(450, 270);
            this.Name = "frmDatiAggiuntivi";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dati Aggiuntivi";
            ((System.ComponentModel.ISupportInitialize)(this.bsTipiServizio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTipiPackaging)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
