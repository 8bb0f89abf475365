using System;
using System.Data.OleDb;
using System.Net.Sockets;
using System.Windows.Forms;

namespace EscaliWeightScale
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStartReading = new System.Windows.Forms.Button();
            this.btnStopReading = new System.Windows.Forms.Button();
            this.lblWeight = new System.Windows.Forms.Label();
            this.btnSendHV = new System.Windows.Forms.Button();
            this.btnSendPF = new System.Windows.Forms.Button();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnStartReading
            // 
            this.btnStartReading.Location = new System.Drawing.Point(12, 12);
            this.btnStartReading.Name = "btnStartReading";
            this.btnStartReading.Size = new System.Drawing.Size(137, 23);
            this.btnStartReading.TabIndex = 0;
            this.btnStartReading.Text = "Start Reading Scale";
            this.btnStartReading.UseVisualStyleBackColor = true;
            this.btnStartReading.Click += new System.EventHandler(this.btnStartReading_Click);
            // 
            // btnStopReading
            // 
            this.btnStopReading.Location = new System.Drawing.Point(155, 12);
            this.btnStopReading.Name = "btnStopReading";
            this.btnStopReading.Size = new System.Drawing.Size(143, 23);
            this.btnStopReading.TabIndex = 1;
            this.btnStopReading.Text = "Stop Reading Scale";
            this.btnStopReading.UseVisualStyleBackColor = true;
            this.btnStopReading.Click += new System.EventHandler(this.btnStopReading_Click);
            // 
            // lblWeight
            // 
            this.lblWeight.AutoSize = true;
            this.lblWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 380F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWeight.Location = new System.Drawing.Point(40, 115);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(0, 573);
            this.lblWeight.TabIndex = 2;
            // 
            // btnSendHV
            // 
            this.btnSendHV.Location = new System.Drawing.Point(304, 12);
            this.btnSendHV.Name = "btnSendHV";
            this.btnSendHV.Size = new System.Drawing.Size(121, 23);
            this.btnSendHV.TabIndex = 3;
            this.btnSendHV.Text = "SendTo HealthVault";
            this.btnSendHV.UseVisualStyleBackColor = true;
            this.btnSendHV.Click += new System.EventHandler(this.btnSendHV_Click);
            // 
            // btnSendPF
            // 
            this.btnSendPF.Location = new System.Drawing.Point(431, 12);
            this.btnSendPF.Name = "btnSendPF";
            this.btnSendPF.Size = new System.Drawing.Size(121, 23);
            this.btnSendPF.TabIndex = 4;
            this.btnSendPF.Text = "SendTo PatientFusion";
            this.btnSendPF.UseVisualStyleBackColor = true;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.AutoSize = true;
            this.lblStatusMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMessage.ForeColor = System.Drawing.Color.LightGreen;
            this.lblStatusMessage.Location = new System.Drawing.Point(70, 774);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(0, 73);
            this.lblStatusMessage.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1664, 1012);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.btnSendPF);
            this.Controls.Add(this.btnSendHV);
            this.Controls.Add(this.lblWeight);
            this.Controls.Add(this.btnStopReading);
            this.Controls.Add(this.btnStartReading);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStartReading;
        private System.Windows.Forms.Button btnStopReading;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.Button btnSendHV;
        private System.Windows.Forms.Button btnSendPF;
        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.Timer Clock;
    }
}
