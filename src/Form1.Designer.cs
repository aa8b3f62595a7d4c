namespace CatalogConverter
{
    public partial class FormCatalogConverter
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxInput = new System.Windows.Forms.TextBox();
            this.buttonSelectInput = new System.Windows.Forms.Button();
            this.richTextBoxOutput = new System.Windows.Forms.RichTextBox();
            this.buttonGenerate = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.radioButtonKrakow = new System.Windows.Forms.RadioButton();
            this.radioButtonPaschke = new System.Windows.Forms.RadioButton();
            this.radioButtonPredpovedi = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(243, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "This program converts Eclipsing Binaries catalogs.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Input:";
            // 
            // textBoxInput
            // 
            this.textBoxInput.Location = new System.Drawing.Point(54, 40);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Size = new System.Drawing.Size(394, 20);
            this.textBoxInput.TabIndex = 2;
            this.textBoxInput.Text = "C:\\Test\\";
            // 
            // buttonSelectInput
            // 
            this.buttonSelectInput.Location = new System.Drawing.Point(454, 40);
            this.buttonSelectInput.Name = "buttonSelectInput";
            this.buttonSelectInput.Size = new System.Drawing.Size(70, 20);
            this.buttonSelectInput.TabIndex = 3;
            this.buttonSelectInput.Text = "Select...";
            this.buttonSelectInput.UseVisualStyleBackColor = true;
            this.buttonSelectInput.Click += new System.EventHandler(this.buttonSelectInput_Click);
            // 
            // richTextBoxOutput
            // 
            this.richTextBoxOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxOutput.Location = new System.Drawing.Point(12, 100);
            this.richTextBoxOutput.Name = "richTextBoxOutput";
            this.richTextBoxOutput.Size = new System.Drawing.Size(911, 677);
            this.richTextBoxOutput.TabIndex = 4;
            this.richTextBoxOutput.Text = "";
            // 
            // buttonGenerate
            // 
            this.buttonGenerate.Location = new System.Drawing.Point(16, 71);
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Size = new System.Drawing.Size(75, 23);
            this.buttonGenerate.TabIndex = 5;
            this.buttonGenerate.Text = "Generate !";
            this.buttonGenerate.UseVisualStyleBackColor = true;
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(830, 81);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(93, 13);
            this.labelStatus.TabIndex = 6;
            this.labelStatus.Text = "Status: NOTHING";
            // 
            // radioButtonKrakow
            // 
            this.radioButtonKrakow.AutoSize = true;
            this.radioButtonKrakow.Location = new System.Drawing.Point(596, 13);
            this.radioButtonKrakow.Name = "radioButtonKrakow";
            this.radioButtonKrakow.Size = new System.Drawing.Size(61, 17);
            this.radioButtonKrakow.TabIndex = 7;
            this.radioButtonKrakow.Text = "Krakow";
            this.radioButtonKrakow.UseVisualStyleBackColor = true;
            // 
            // radioButtonPaschke
            // 
            this.radioButtonPaschke.AutoSize = true;
            this.radioButtonPaschke.Checked = true;
            this.radioButtonPaschke.Location = new System.Drawing.Point(596, 40);
            this.radioButtonPaschke.Name = "radioButtonPaschke";
            this.radioButtonPaschke.Size = new System.Drawing.Size(67, 17);
            this.radioButtonPaschke.TabIndex = 8;
            this.radioButtonPaschke.TabStop = true;
            this.radioButtonPaschke.Text = "Paschke";
            this.radioButtonPaschke.UseVisualStyleBackColor = true;
            // 
            // radioButtonPredpovedi
            // 
            this.radioButtonPredpovedi.AutoSize = true;
            this.radioButtonPredpovedi.Location = new System.Drawing.Point(596, 63);
            this.radioButtonPredpovedi.Name = "radioButtonPredpovedi";
            this.radioButtonPredpovedi.Size = new System.Drawing.Size(79, 17);
            this.radioButtonPredpovedi.TabIndex = 9;
            this.radioButtonPredpovedi.TabStop = true;
            this.radioButtonPredpovedi.Text = "Predpovedi";
            this.radioButtonPredpovedi.UseVisualStyleBackColor = true;
            // 
            // FormCatalogConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(935, 789);
            this.Controls.Add(this.radioButtonPredpovedi);
            this.Controls.Add(this.radioButtonPaschke);
            this.Controls.Add(this.radioButtonKrakow);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonGenerate);
            this.Controls.Add(this.richTextBoxOutput);
            this.Controls.Add(this.buttonSelectInput);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FormCatalogConverter";
            this.Text = "Catalog Converter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxInput;
        private System.Windows.Forms.Button buttonSelectInput;
        private System.Windows.Forms.RichTextBox richTextBoxOutput;
        private System.Windows.Forms.Button buttonGenerate;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.RadioButton radioButtonKrakow;
        private System.Windows.Forms.RadioButton radioButtonPaschke;
        private System.Windows.Forms.RadioButton radioButtonPredpovedi;
    }
}
