/*
 * Loads the four per-user defaults into the controls on construction and, on Save, writes the
 * controls back and persists them; Cancel and Escape close without touching the stored values.
 */
using System;
using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    /// <summary>
    /// Edits the window's defaults. Save writes them to Properties.Settings and keeps them for
    /// the next start; the window applies them again when the dialog closes.
    /// </summary>
    public partial class Settings : Form
    {
        public Settings()
        {
            InitializeComponent();
            // Both combo boxes are DropDownList, so Text takes effect only when it matches an item
            // such as LIMIT; any other stored value leaves nothing selected.
            comboBoxStrategy.Text = Properties.Settings.Default.strategy;
            comboBoxOrderType.Text = Properties.Settings.Default.ordertype;
            // Value must fall between the default Minimum of 0 and the Maximum of 1,000,000 set in
            // InitializeComponent, or the assignment throws.
            numericUpDownRiskPerTrade.Value = Properties.Settings.Default.riskpertrade;
            checkBoxPinTopMost.Checked = Properties.Settings.Default.pintopmost;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.strategy = comboBoxStrategy.Text;
            Properties.Settings.Default.ordertype = comboBoxOrderType.Text;
            Properties.Settings.Default.riskpertrade = numericUpDownRiskPerTrade.Value;
            Properties.Settings.Default.pintopmost = checkBoxPinTopMost.Checked;
            // Without Save the changed values would last only for this run.
            Properties.Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelStrategy = new System.Windows.Forms.Label();
            this.comboBoxStrategy = new System.Windows.Forms.ComboBox();
            this.labelOrderType = new System.Windows.Forms.Label();
            this.comboBoxOrderType = new System.Windows.Forms.ComboBox();
            this.labelRiskPerTrade = new System.Windows.Forms.Label();
            this.numericUpDownRiskPerTrade = new System.Windows.Forms.NumericUpDown();
            this.checkBoxPinTopMost = new System.Windows.Forms.CheckBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRiskPerTrade)).BeginInit();
            this.SuspendLayout();
            // 
            // labelStrategy
            // 
            this.labelStrategy.AutoSize = true;
            this.labelStrategy.Location = new System.Drawing.Point(12, 15);
            this.labelStrategy.Name = "labelStrategy";
            this.labelStrategy.Text = "Strategy";
            // 
            // comboBoxStrategy
            // 
            this.comboBoxStrategy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStrategy.Items.AddRange(new object[] {
            "AON"});
            this.comboBoxStrategy.Location = new System.Drawing.Point(120, 12);
            this.comboBoxStrategy.Name = "comboBoxStrategy";
            this.comboBoxStrategy.Size = new System.Drawing.Size(121, 21);
            this.comboBoxStrategy.TabIndex = 0;
            // 
            // labelOrderType
            // 
            this.labelOrderType.AutoSize = true;
            this.labelOrderType.Location = new System.Drawing.Point(12, 45);
            this.labelOrderType.Name = "labelOrderType";
            this.labelOrderType.Text = "Order Type";
            // 
            // comboBoxOrderType
            // 
            this.comboBoxOrderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrderType.Items.AddRange(new object[] {
            "STOP_LIMIT",
            "STOP",
            "LIMIT"});
            this.comboBoxOrderType.Location = new System.Drawing.Point(120, 42);
            this.comboBoxOrderType.Name = "comboBoxOrderType";
            this.comboBoxOrderType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxOrderType.TabIndex = 1;
            // 
            // labelRiskPerTrade
            // 
            this.labelRiskPerTrade.AutoSize = true;
            this.labelRiskPerTrade.Location = new System.Drawing.Point(12, 75);
            this.labelRiskPerTrade.Name = "labelRiskPerTrade";
            this.labelRiskPerTrade.Text = "Risk Per Trade ($)";
            // 
            // numericUpDownRiskPerTrade
            // 
            this.numericUpDownRiskPerTrade.DecimalPlaces = 2;
            this.numericUpDownRiskPerTrade.Location = new System.Drawing.Point(120, 72);
            this.numericUpDownRiskPerTrade.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownRiskPerTrade.Name = "numericUpDownRiskPerTrade";
            this.numericUpDownRiskPerTrade.Size = new System.Drawing.Size(121, 20);
            this.numericUpDownRiskPerTrade.TabIndex = 2;
            // 
            // checkBoxPinTopMost
            // 
            this.checkBoxPinTopMost.AutoSize = true;
            this.checkBoxPinTopMost.Location = new System.Drawing.Point(120, 102);
            this.checkBoxPinTopMost.Name = "checkBoxPinTopMost";
            this.checkBoxPinTopMost.TabIndex = 3;
            this.checkBoxPinTopMost.Text = "Pin on top";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(85, 135);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 25);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(166, 135);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            // 
            // Settings
            // 
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(256, 172);
            this.Controls.Add(this.labelStrategy);
            this.Controls.Add(this.comboBoxStrategy);
            this.Controls.Add(this.labelOrderType);
            this.Controls.Add(this.comboBoxOrderType);
            this.Controls.Add(this.labelRiskPerTrade);
            this.Controls.Add(this.numericUpDownRiskPerTrade);
            this.Controls.Add(this.checkBoxPinTopMost);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRiskPerTrade)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelStrategy;
        private System.Windows.Forms.ComboBox comboBoxStrategy;
        private System.Windows.Forms.Label labelOrderType;
        private System.Windows.Forms.ComboBox comboBoxOrderType;
        private System.Windows.Forms.Label labelRiskPerTrade;
        private System.Windows.Forms.NumericUpDown numericUpDownRiskPerTrade;
        private System.Windows.Forms.CheckBox checkBoxPinTopMost;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
    }
}
