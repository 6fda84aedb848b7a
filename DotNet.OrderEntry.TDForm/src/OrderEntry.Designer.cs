namespace DotNet.OrderEntry.TDForm
{
    partial class OrderEntry
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderEntry));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tDAppRegistrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxStrategy = new System.Windows.Forms.ComboBox();
            this.labelPositionSizeDisp = new System.Windows.Forms.Label();
            this.labelPositionSize = new System.Windows.Forms.Label();
            this.labelSpreadDisp = new System.Windows.Forms.Label();
            this.labelSpread = new System.Windows.Forms.Label();
            this.labelHalfRDisp = new System.Windows.Forms.Label();
            this.labelHalfR = new System.Windows.Forms.Label();
            this.comboBoxAccount = new System.Windows.Forms.ComboBox();
            this.radioButtonTwoR = new System.Windows.Forms.RadioButton();
            this.buttonShortOrder = new System.Windows.Forms.Button();
            this.labelRiskCentsDisp = new System.Windows.Forms.Label();
            this.labelRiskCents = new System.Windows.Forms.Label();
            this.labelRiskPerTradeDisp = new System.Windows.Forms.Label();
            this.labelRiskPerTrade = new System.Windows.Forms.Label();
            this.textBoxSymbol = new System.Windows.Forms.TextBox();
            this.buttonLongOrder = new System.Windows.Forms.Button();
            this.textBoxStop = new System.Windows.Forms.TextBox();
            this.textBoxBuy = new System.Windows.Forms.TextBox();
            this.comboBoxOrderType = new System.Windows.Forms.ComboBox();
            this.labelQuantityDisp = new System.Windows.Forms.Label();
            this.labelTwoRDisp = new System.Windows.Forms.Label();
            this.labelOneRDisp = new System.Windows.Forms.Label();
            this.labelTotalDisp = new System.Windows.Forms.Label();
            this.labelOneR = new System.Windows.Forms.Label();
            this.labelTwoR = new System.Windows.Forms.Label();
            this.labelTotal = new System.Windows.Forms.Label();
            this.labelQuantity = new System.Windows.Forms.Label();
            this.labelOrderType = new System.Windows.Forms.Label();
            this.labelStop = new System.Windows.Forms.Label();
            this.labelBuy = new System.Windows.Forms.Label();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusConnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonTopMost = new System.Windows.Forms.Button();
            this.labelSymbolDesc = new System.Windows.Forms.Label();
            this.purchaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(394, 24);
            this.menuStrip1.Stretch = false;
            this.menuStrip1.TabIndex = 38;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenseManagementToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.tDAppRegistrationToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // licenseManagementToolStripMenuItem
            // 
            this.licenseManagementToolStripMenuItem.Name = "licenseManagementToolStripMenuItem";
            this.licenseManagementToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.licenseManagementToolStripMenuItem.Text = "License Management";
            this.licenseManagementToolStripMenuItem.Click += new System.EventHandler(this.licenseManagementToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // tDAppRegistrationToolStripMenuItem
            // 
            this.tDAppRegistrationToolStripMenuItem.Name = "tDAppRegistrationToolStripMenuItem";
            this.tDAppRegistrationToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.tDAppRegistrationToolStripMenuItem.Text = "TD App Registration";
            this.tDAppRegistrationToolStripMenuItem.Click += new System.EventHandler(this.tDAppRegistrationToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.purchaseToolStripMenuItem,
            this.homepageToolStripMenuItem,
            this.supportToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.viewHelpToolStripMenuItem.Text = "View Help";
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // comboBoxStrategy
            // 
            this.comboBoxStrategy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStrategy.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxStrategy.FormattingEnabled = true;
            this.comboBoxStrategy.Items.AddRange(new object[] {
            "AON"});
            this.comboBoxStrategy.Location = new System.Drawing.Point(73, 38);
            this.comboBoxStrategy.Name = "comboBoxStrategy";
            this.comboBoxStrategy.Size = new System.Drawing.Size(121, 28);
            this.comboBoxStrategy.TabIndex = 69;
            // 
            // labelPositionSizeDisp
            // 
            this.labelPositionSizeDisp.AutoSize = true;
            this.labelPositionSizeDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPositionSizeDisp.Location = new System.Drawing.Point(102, 260);
            this.labelPositionSizeDisp.Name = "labelPositionSizeDisp";
            this.labelPositionSizeDisp.Size = new System.Drawing.Size(14, 20);
            this.labelPositionSizeDisp.TabIndex = 68;
            this.labelPositionSizeDisp.Text = "-";
            this.labelPositionSizeDisp.Visible = false;
            // 
            // labelPositionSize
            // 
            this.labelPositionSize.AutoSize = true;
            this.labelPositionSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPositionSize.Location = new System.Drawing.Point(31, 260);
            this.labelPositionSize.Name = "labelPositionSize";
            this.labelPositionSize.Size = new System.Drawing.Size(65, 20);
            this.labelPositionSize.TabIndex = 67;
            this.labelPositionSize.Text = "Position";
            this.labelPositionSize.Visible = false;
            // 
            // labelSpreadDisp
            // 
            this.labelSpreadDisp.AutoSize = true;
            this.labelSpreadDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpreadDisp.Location = new System.Drawing.Point(102, 233);
            this.labelSpreadDisp.Name = "labelSpreadDisp";
            this.labelSpreadDisp.Size = new System.Drawing.Size(14, 20);
            this.labelSpreadDisp.TabIndex = 66;
            this.labelSpreadDisp.Text = "-";
            this.labelSpreadDisp.Visible = false;
            // 
            // labelSpread
            // 
            this.labelSpread.AutoSize = true;
            this.labelSpread.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpread.Location = new System.Drawing.Point(35, 233);
            this.labelSpread.Name = "labelSpread";
            this.labelSpread.Size = new System.Drawing.Size(61, 20);
            this.labelSpread.TabIndex = 65;
            this.labelSpread.Text = "Spread";
            this.labelSpread.Visible = false;
            // 
            // labelHalfRDisp
            // 
            this.labelHalfRDisp.AutoSize = true;
            this.labelHalfRDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHalfRDisp.Location = new System.Drawing.Point(333, 197);
            this.labelHalfRDisp.Name = "labelHalfRDisp";
            this.labelHalfRDisp.Size = new System.Drawing.Size(12, 16);
            this.labelHalfRDisp.TabIndex = 64;
            this.labelHalfRDisp.Text = "-";
            // 
            // labelHalfR
            // 
            this.labelHalfR.AutoSize = true;
            this.labelHalfR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHalfR.Location = new System.Drawing.Point(299, 197);
            this.labelHalfR.Name = "labelHalfR";
            this.labelHalfR.Size = new System.Drawing.Size(28, 16);
            this.labelHalfR.TabIndex = 63;
            this.labelHalfR.Text = ".5R";
            // 
            // comboBoxAccount
            // 
            this.comboBoxAccount.DisplayMember = "Text";
            this.comboBoxAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAccount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxAccount.FormattingEnabled = true;
            this.comboBoxAccount.Location = new System.Drawing.Point(306, 38);
            this.comboBoxAccount.Name = "comboBoxAccount";
            this.comboBoxAccount.Size = new System.Drawing.Size(107, 24);
            this.comboBoxAccount.TabIndex = 62;
            this.comboBoxAccount.ValueMember = "Value";
            // 
            // radioButtonTwoR
            // 
            this.radioButtonTwoR.AutoSize = true;
            this.radioButtonTwoR.Checked = true;
            this.radioButtonTwoR.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTwoR.Location = new System.Drawing.Point(19, 39);
            this.radioButtonTwoR.Name = "radioButtonTwoR";
            this.radioButtonTwoR.Size = new System.Drawing.Size(48, 24);
            this.radioButtonTwoR.TabIndex = 61;
            this.radioButtonTwoR.TabStop = true;
            this.radioButtonTwoR.Text = "2R";
            this.radioButtonTwoR.UseVisualStyleBackColor = true;
            // 
            // buttonShortOrder
            // 
            this.buttonShortOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonShortOrder.Location = new System.Drawing.Point(18, 292);
            this.buttonShortOrder.Name = "buttonShortOrder";
            this.buttonShortOrder.Size = new System.Drawing.Size(116, 39);
            this.buttonShortOrder.TabIndex = 50;
            this.buttonShortOrder.Text = "Short Order";
            this.buttonShortOrder.UseVisualStyleBackColor = true;
            this.buttonShortOrder.Click += new System.EventHandler(this.buttonShortOrder_Click);
            // 
            // labelRiskCentsDisp
            // 
            this.labelRiskCentsDisp.AutoSize = true;
            this.labelRiskCentsDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRiskCentsDisp.Location = new System.Drawing.Point(333, 124);
            this.labelRiskCentsDisp.Name = "labelRiskCentsDisp";
            this.labelRiskCentsDisp.Size = new System.Drawing.Size(12, 16);
            this.labelRiskCentsDisp.TabIndex = 60;
            this.labelRiskCentsDisp.Text = "-";
            // 
            // labelRiskCents
            // 
            this.labelRiskCents.AutoSize = true;
            this.labelRiskCents.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRiskCents.Location = new System.Drawing.Point(274, 124);
            this.labelRiskCents.Name = "labelRiskCents";
            this.labelRiskCents.Size = new System.Drawing.Size(53, 16);
            this.labelRiskCents.TabIndex = 59;
            this.labelRiskCents.Text = "Risk ($)";
            // 
            // labelRiskPerTradeDisp
            // 
            this.labelRiskPerTradeDisp.AutoSize = true;
            this.labelRiskPerTradeDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRiskPerTradeDisp.Location = new System.Drawing.Point(333, 101);
            this.labelRiskPerTradeDisp.Name = "labelRiskPerTradeDisp";
            this.labelRiskPerTradeDisp.Size = new System.Drawing.Size(12, 16);
            this.labelRiskPerTradeDisp.TabIndex = 58;
            this.labelRiskPerTradeDisp.Text = "-";
            // 
            // labelRiskPerTrade
            // 
            this.labelRiskPerTrade.AutoSize = true;
            this.labelRiskPerTrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRiskPerTrade.Location = new System.Drawing.Point(228, 101);
            this.labelRiskPerTrade.Name = "labelRiskPerTrade";
            this.labelRiskPerTrade.Size = new System.Drawing.Size(99, 16);
            this.labelRiskPerTrade.TabIndex = 57;
            this.labelRiskPerTrade.Text = "Risk Per Trade";
            // 
            // textBoxSymbol
            // 
            this.textBoxSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBoxSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSymbol.Location = new System.Drawing.Point(102, 101);
            this.textBoxSymbol.Name = "textBoxSymbol";
            this.textBoxSymbol.Size = new System.Drawing.Size(120, 26);
            this.textBoxSymbol.TabIndex = 40;
            this.textBoxSymbol.Click += new System.EventHandler(this.textBoxSymbol_Click);
            this.textBoxSymbol.TextChanged += new System.EventHandler(this.textBoxSymbol_TextChanged);
            this.textBoxSymbol.Enter += new System.EventHandler(this.textBoxSymbol_Enter);
            this.textBoxSymbol.Leave += new System.EventHandler(this.textBoxSymbol_Leave);
            // 
            // buttonLongOrder
            // 
            this.buttonLongOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLongOrder.Location = new System.Drawing.Point(215, 292);
            this.buttonLongOrder.Name = "buttonLongOrder";
            this.buttonLongOrder.Size = new System.Drawing.Size(116, 39);
            this.buttonLongOrder.TabIndex = 48;
            this.buttonLongOrder.Text = "Long Order";
            this.buttonLongOrder.UseVisualStyleBackColor = true;
            this.buttonLongOrder.Click += new System.EventHandler(this.buttonLongOrder_Click);
            // 
            // textBoxStop
            // 
            this.textBoxStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxStop.Location = new System.Drawing.Point(102, 197);
            this.textBoxStop.Name = "textBoxStop";
            this.textBoxStop.Size = new System.Drawing.Size(120, 26);
            this.textBoxStop.TabIndex = 46;
            this.textBoxStop.Click += new System.EventHandler(this.textBoxStop_Click);
            this.textBoxStop.Enter += new System.EventHandler(this.textBoxStop_Enter);
            this.textBoxStop.Leave += new System.EventHandler(this.textBoxStop_Leave);
            // 
            // textBoxBuy
            // 
            this.textBoxBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBuy.Location = new System.Drawing.Point(102, 165);
            this.textBoxBuy.Name = "textBoxBuy";
            this.textBoxBuy.Size = new System.Drawing.Size(120, 26);
            this.textBoxBuy.TabIndex = 44;
            this.textBoxBuy.Click += new System.EventHandler(this.textBoxBuy_Click);
            this.textBoxBuy.Enter += new System.EventHandler(this.textBoxBuy_Enter);
            // 
            // comboBoxOrderType
            // 
            this.comboBoxOrderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrderType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxOrderType.FormattingEnabled = true;
            this.comboBoxOrderType.Items.AddRange(new object[] {
            "STOP_LIMIT",
            "STOP",
            "LIMIT"});
            this.comboBoxOrderType.Location = new System.Drawing.Point(102, 133);
            this.comboBoxOrderType.Name = "comboBoxOrderType";
            this.comboBoxOrderType.Size = new System.Drawing.Size(121, 28);
            this.comboBoxOrderType.TabIndex = 41;
            // 
            // labelQuantityDisp
            // 
            this.labelQuantityDisp.AutoSize = true;
            this.labelQuantityDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelQuantityDisp.Location = new System.Drawing.Point(333, 150);
            this.labelQuantityDisp.Name = "labelQuantityDisp";
            this.labelQuantityDisp.Size = new System.Drawing.Size(12, 16);
            this.labelQuantityDisp.TabIndex = 56;
            this.labelQuantityDisp.Text = "-";
            // 
            // labelTwoRDisp
            // 
            this.labelTwoRDisp.AutoSize = true;
            this.labelTwoRDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTwoRDisp.Location = new System.Drawing.Point(333, 248);
            this.labelTwoRDisp.Name = "labelTwoRDisp";
            this.labelTwoRDisp.Size = new System.Drawing.Size(12, 16);
            this.labelTwoRDisp.TabIndex = 55;
            this.labelTwoRDisp.Text = "-";
            // 
            // labelOneRDisp
            // 
            this.labelOneRDisp.AutoSize = true;
            this.labelOneRDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOneRDisp.Location = new System.Drawing.Point(333, 222);
            this.labelOneRDisp.Name = "labelOneRDisp";
            this.labelOneRDisp.Size = new System.Drawing.Size(12, 16);
            this.labelOneRDisp.TabIndex = 54;
            this.labelOneRDisp.Text = "-";
            // 
            // labelTotalDisp
            // 
            this.labelTotalDisp.AutoSize = true;
            this.labelTotalDisp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotalDisp.Location = new System.Drawing.Point(333, 171);
            this.labelTotalDisp.Name = "labelTotalDisp";
            this.labelTotalDisp.Size = new System.Drawing.Size(12, 16);
            this.labelTotalDisp.TabIndex = 53;
            this.labelTotalDisp.Text = "-";
            // 
            // labelOneR
            // 
            this.labelOneR.AutoSize = true;
            this.labelOneR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOneR.Location = new System.Drawing.Point(302, 222);
            this.labelOneR.Name = "labelOneR";
            this.labelOneR.Size = new System.Drawing.Size(25, 16);
            this.labelOneR.TabIndex = 52;
            this.labelOneR.Text = "1R";
            // 
            // labelTwoR
            // 
            this.labelTwoR.AutoSize = true;
            this.labelTwoR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTwoR.Location = new System.Drawing.Point(303, 248);
            this.labelTwoR.Name = "labelTwoR";
            this.labelTwoR.Size = new System.Drawing.Size(25, 16);
            this.labelTwoR.TabIndex = 51;
            this.labelTwoR.Text = "2R";
            // 
            // labelTotal
            // 
            this.labelTotal.AutoSize = true;
            this.labelTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotal.Location = new System.Drawing.Point(288, 171);
            this.labelTotal.Name = "labelTotal";
            this.labelTotal.Size = new System.Drawing.Size(39, 16);
            this.labelTotal.TabIndex = 49;
            this.labelTotal.Text = "Total";
            // 
            // labelQuantity
            // 
            this.labelQuantity.AutoSize = true;
            this.labelQuantity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelQuantity.Location = new System.Drawing.Point(271, 148);
            this.labelQuantity.Name = "labelQuantity";
            this.labelQuantity.Size = new System.Drawing.Size(56, 16);
            this.labelQuantity.TabIndex = 47;
            this.labelQuantity.Text = "Quantity";
            // 
            // labelOrderType
            // 
            this.labelOrderType.AutoSize = true;
            this.labelOrderType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOrderType.Location = new System.Drawing.Point(9, 138);
            this.labelOrderType.Name = "labelOrderType";
            this.labelOrderType.Size = new System.Drawing.Size(87, 20);
            this.labelOrderType.TabIndex = 45;
            this.labelOrderType.Text = "Order Type";
            // 
            // labelStop
            // 
            this.labelStop.AutoSize = true;
            this.labelStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStop.Location = new System.Drawing.Point(53, 199);
            this.labelStop.Name = "labelStop";
            this.labelStop.Size = new System.Drawing.Size(43, 20);
            this.labelStop.TabIndex = 43;
            this.labelStop.Text = "Stop";
            // 
            // labelBuy
            // 
            this.labelBuy.AutoSize = true;
            this.labelBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBuy.Location = new System.Drawing.Point(60, 169);
            this.labelBuy.Name = "labelBuy";
            this.labelBuy.Size = new System.Drawing.Size(36, 20);
            this.labelBuy.TabIndex = 42;
            this.labelBuy.Text = "Buy";
            // 
            // labelSymbol
            // 
            this.labelSymbol.AutoSize = true;
            this.labelSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSymbol.Location = new System.Drawing.Point(35, 104);
            this.labelSymbol.Name = "labelSymbol";
            this.labelSymbol.Size = new System.Drawing.Size(61, 20);
            this.labelSymbol.TabIndex = 39;
            this.labelSymbol.Text = "Symbol";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusConnection});
            this.statusStrip1.Location = new System.Drawing.Point(0, 338);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(425, 22);
            this.statusStrip1.TabIndex = 70;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusConnection
            // 
            this.toolStripStatusConnection.Image = global::DotNet.OrderEntry.TDForm.Properties.Resources.red_status_icon;
            this.toolStripStatusConnection.IsLink = true;
            this.toolStripStatusConnection.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.toolStripStatusConnection.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.toolStripStatusConnection.Name = "toolStripStatusConnection";
            this.toolStripStatusConnection.Size = new System.Drawing.Size(95, 17);
            this.toolStripStatusConnection.Text = "Disconnected";
            this.toolStripStatusConnection.Visible = false;
            this.toolStripStatusConnection.Click += new System.EventHandler(this.toolStripStatusConnection_Click);
            // 
            // buttonTopMost
            // 
            this.buttonTopMost.BackgroundImage = global::DotNet.OrderEntry.TDForm.Properties.Resources.pin;
            this.buttonTopMost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonTopMost.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.buttonTopMost.FlatAppearance.BorderSize = 2;
            this.buttonTopMost.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonTopMost.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTopMost.Location = new System.Drawing.Point(396, 1);
            this.buttonTopMost.Name = "buttonTopMost";
            this.buttonTopMost.Size = new System.Drawing.Size(28, 23);
            this.buttonTopMost.TabIndex = 71;
            this.buttonTopMost.TabStop = false;
            this.buttonTopMost.UseVisualStyleBackColor = true;
            this.buttonTopMost.Click += new System.EventHandler(this.buttonTopMost_Click);
            // 
            // labelSymbolDesc
            // 
            this.labelSymbolDesc.AutoEllipsis = true;
            this.labelSymbolDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSymbolDesc.Location = new System.Drawing.Point(99, 74);
            this.labelSymbolDesc.Name = "labelSymbolDesc";
            this.labelSymbolDesc.Size = new System.Drawing.Size(314, 21);
            this.labelSymbolDesc.TabIndex = 72;
            this.labelSymbolDesc.Text = "-";
            // 
            // purchaseToolStripMenuItem
            // 
            this.purchaseToolStripMenuItem.Name = "purchaseToolStripMenuItem";
            this.purchaseToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.purchaseToolStripMenuItem.Text = "Purchase";
            this.purchaseToolStripMenuItem.Click += new System.EventHandler(this.purchaseToolStripMenuItem_Click);
            // 
            // homepageToolStripMenuItem
            // 
            this.homepageToolStripMenuItem.Name = "homepageToolStripMenuItem";
            this.homepageToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.homepageToolStripMenuItem.Text = "Homepage";
            this.homepageToolStripMenuItem.Click += new System.EventHandler(this.homepageToolStripMenuItem_Click);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
            this.supportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.supportToolStripMenuItem.Text = "Support";
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            // 
            // OrderEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 360);
            this.Controls.Add(this.labelSymbolDesc);
            this.Controls.Add(this.buttonTopMost);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.comboBoxStrategy);
            this.Controls.Add(this.labelPositionSizeDisp);
            this.Controls.Add(this.labelPositionSize);
            this.Controls.Add(this.labelSpreadDisp);
            this.Controls.Add(this.labelSpread);
            this.Controls.Add(this.labelHalfRDisp);
            this.Controls.Add(this.labelHalfR);
            this.Controls.Add(this.comboBoxAccount);
            this.Controls.Add(this.radioButtonTwoR);
            this.Controls.Add(this.buttonShortOrder);
            this.Controls.Add(this.labelRiskCentsDisp);
            this.Controls.Add(this.labelRiskCents);
            this.Controls.Add(this.labelRiskPerTradeDisp);
            this.Controls.Add(this.labelRiskPerTrade);
            this.Controls.Add(this.textBoxSymbol);
            this.Controls.Add(this.buttonLongOrder);
            this.Controls.Add(this.textBoxStop);
            this.Controls.Add(this.textBoxBuy);
            this.Controls.Add(this.comboBoxOrderType);
            this.Controls.Add(this.labelQuantityDisp);
            this.Controls.Add(this.labelTwoRDisp);
            this.Controls.Add(this.labelOneRDisp);
            this.Controls.Add(this.labelTotalDisp);
            this.Controls.Add(this.labelOneR);
            this.Controls.Add(this.labelTwoR);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.labelQuantity);
            this.Controls.Add(this.labelOrderType);
            this.Controls.Add(this.labelStop);
            this.Controls.Add(this.labelBuy);
            this.Controls.Add(this.labelSymbol);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "OrderEntry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bracket Order Trader TD Ameritrade";
            this.Load += new System.EventHandler(this.OrderEntry_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem licenseManagementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxStrategy;
        private System.Windows.Forms.Label labelPositionSizeDisp;
        private System.Windows.Forms.Label labelPositionSize;
        private System.Windows.Forms.Label labelSpreadDisp;
        private System.Windows.Forms.Label labelSpread;
        private System.Windows.Forms.Label labelHalfRDisp;
        private System.Windows.Forms.Label labelHalfR;
        private System.Windows.Forms.ComboBox comboBoxAccount;
        private System.Windows.Forms.RadioButton radioButtonTwoR;
        private System.Windows.Forms.Button buttonShortOrder;
        private System.Windows.Forms.Label labelRiskCentsDisp;
        private System.Windows.Forms.Label labelRiskCents;
        private System.Windows.Forms.Label labelRiskPerTradeDisp;
        private System.Windows.Forms.Label labelRiskPerTrade;
        private System.Windows.Forms.TextBox textBoxSymbol;
        private System.Windows.Forms.Button buttonLongOrder;
        private System.Windows.Forms.TextBox textBoxStop;
        private System.Windows.Forms.TextBox textBoxBuy;
        private System.Windows.Forms.ComboBox comboBoxOrderType;
        private System.Windows.Forms.Label labelQuantityDisp;
        private System.Windows.Forms.Label labelTwoRDisp;
        private System.Windows.Forms.Label labelOneRDisp;
        private System.Windows.Forms.Label labelTotalDisp;
        private System.Windows.Forms.Label labelOneR;
        private System.Windows.Forms.Label labelTwoR;
        private System.Windows.Forms.Label labelTotal;
        private System.Windows.Forms.Label labelQuantity;
        private System.Windows.Forms.Label labelOrderType;
        private System.Windows.Forms.Label labelStop;
        private System.Windows.Forms.Label labelBuy;
        private System.Windows.Forms.Label labelSymbol;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusConnection;
        private System.Windows.Forms.ToolStripMenuItem tDAppRegistrationToolStripMenuItem;
        private System.Windows.Forms.Button buttonTopMost;
        private System.Windows.Forms.Label labelSymbolDesc;
        private System.Windows.Forms.ToolStripMenuItem purchaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem homepageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
    }
}
