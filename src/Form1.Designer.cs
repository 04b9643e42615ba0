namespace AutoTagz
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonThumb = new System.Windows.Forms.Button();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonTag = new System.Windows.Forms.Button();
            this.progressBarUpload = new System.Windows.Forms.ProgressBar();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.progressBarTag = new System.Windows.Forms.ProgressBar();
            this.progressBarThumb = new System.Windows.Forms.ProgressBar();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(313, 12);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 2;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Location = new System.Drawing.Point(11, 14);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(296, 20);
            this.textBoxFolder.TabIndex = 3;
            // 
            // buttonThumb
            // 
            this.buttonThumb.Location = new System.Drawing.Point(12, 40);
            this.buttonThumb.Name = "buttonThumb";
            this.buttonThumb.Size = new System.Drawing.Size(75, 23);
            this.buttonThumb.TabIndex = 4;
            this.buttonThumb.Text = "Thumb";
            this.buttonThumb.UseVisualStyleBackColor = true;
            this.buttonThumb.Click += new System.EventHandler(this.buttonThumb_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new System.Drawing.Point(12, 69);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(75, 23);
            this.buttonUpload.TabIndex = 5;
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // buttonTag
            // 
            this.buttonTag.Location = new System.Drawing.Point(12, 98);
            this.buttonTag.Name = "buttonTag";
            this.buttonTag.Size = new System.Drawing.Size(75, 23);
            this.buttonTag.TabIndex = 6;
            this.buttonTag.Text = "Tag !";
            this.buttonTag.UseVisualStyleBackColor = true;
            this.buttonTag.Click += new System.EventHandler(this.buttonTag_Click);
            // 
            // progressBarUpload
            // 
            this.progressBarUpload.Location = new System.Drawing.Point(93, 69);
            this.progressBarUpload.Name = "progressBarUpload";
            this.progressBarUpload.Size = new System.Drawing.Size(295, 23);
            this.progressBarUpload.TabIndex = 7;
            // 
            // progressBarTag
            // 
            this.progressBarTag.Location = new System.Drawing.Point(94, 98);
            this.progressBarTag.Name = "progressBarTag";
            this.progressBarTag.Size = new System.Drawing.Size(295, 23);
            this.progressBarTag.TabIndex = 8;
            // 
            // progressBarThumb
            // 
            this.progressBarThumb.Location = new System.Drawing.Point(93, 40);
            this.progressBarThumb.Name = "progressBarThumb";
            this.progressBarThumb.Size = new System.Drawing.Size(295, 23);
            this.progressBarThumb.TabIndex = 9;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(12, 127);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(75, 20);
            this.numericUpDown1.TabIndex = 10;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 155);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.progressBarThumb);
            this.Controls.Add(this.progressBarTag);
            this.Controls.Add(this.progressBarUpload);
            this.Controls.Add(this.buttonTag);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.buttonThumb);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.buttonBrowse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "AutoTagz";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonThumb;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonTag;
        private System.Windows.Forms.ProgressBar progressBarUpload;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ProgressBar progressBarTag;
        private System.Windows.Forms.ProgressBar progressBarThumb;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
    }
}
