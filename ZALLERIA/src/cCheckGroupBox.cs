using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZALLERIA
{
    /// <summary>
    /// der CheckGroupBox
    /// </summary>
    public class cCheckGroupBox : UserControl
    {
        /// <summary>
        /// Set only while CheckGroup_CheckedChanged runs UpdateCheckBoxes. A nested
        /// checkBox1.CheckedChanged then still updates isActive but skips the layout pass and the
        /// CheckedChanged event.
        /// </summary>
        bool isProcessingCheck = false;
        string aktiveText;
        string deaktiveText;
        bool isActive = false;

        public cCheckGroupBox()
        {
            InitializeComponent();

            // Hooked after InitializeComponent, so checkBox1 and groupBox1 never pass through this
            // handler. Only controls added later get the click hook and BringToFront.
            this.ControlAdded += new ControlEventHandler(CheckGroupBox_ControlAdded);
            this.checkBox1.CheckedChanged += new EventHandler(CheckGroup_CheckedChanged);
            this.checkBox1.AutoEllipsis = true;
            this.checkBox1.AutoSize = false;

            // isActive starts false, so the caption first shows deaktiveText in red.
            UpdateCheckBoxes();
        }

        /// <summary>
        /// gibt zurück ob die CheckBox auf Ja ist
        /// </summary>
        public  bool IsActive
        {
            get { return isActive; }
        }


        /// <summary>
        /// die Gruppenbox können nur über die CheckBox aktiviert und deaktiviert werden
        /// </summary>
        public bool SetChecked
        {
            get
            {
                return this.checkBox1.Checked;
            }
            // Assigning here raises checkBox1.CheckedChanged, which updates isActive and fires
            // CheckedChanged.
            set { this.checkBox1.Checked = value; }
        }


        /// <summary>
        /// setzt den Text der Checkbox wenn die Gruppenbox aktiv ist
        /// </summary>
        public string SetActiveText
        {
            set { aktiveText = value; UpdateCheckBoxes(); }
        }


        /// <summary>
        /// setzt den Text der Checkbox wenn die Gruppenbox nicht aktiv ist
        /// </summary>
        public string SetDeActiveText
        {
            set { deaktiveText = value; UpdateCheckBoxes(); }
        }

        /// <summary>
        /// setzt den Text des Controls
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The next UpdateCheckBoxes call replaces this caption with aktiveText or
                // deaktiveText.
                checkBox1.Text = value;
                using (Graphics gfx = this.CreateGraphics())
                {
                    SizeF textSize = gfx.MeasureString(value + " ", this.Font);
                    // Width is the text plus a trailing space, plus 25 px for the check glyph.
                    // Example: text measuring 80 px gives 105.
                    checkBox1.Width = (int)textSize.Width + 25;
                }
            }
        }

        private EventHandler checkedChanged;
        ///<summary>
        ///wenn die CheckBox das Event ausgelößt hat
        ///</summary>
        public event EventHandler CheckedChanged
        {
            add { checkedChanged += value; }
            remove { checkedChanged -= value; }
        }

        protected virtual void OnCheckedChanged()
        {
            if (checkedChanged != null)
                checkedChanged(this, EventArgs.Empty);
        }

        Size border = SystemInformation.Border3DSize;


        private void UpdateCheckBoxes()
        {


            if (isActive)// Gruppenbox aktiv
            {
                this.checkBox1.Text = aktiveText;
                this.checkBox1.ForeColor = Color.Black;

                // Only top-level children are visited here; nested containers are handled by
                // parseControls. Matching is by Name, so any control named groupBox1 or checkBox1
                // keeps its colour.
                foreach (Control c in this.Controls)
                {
                    if (c.Name != "groupBox1" && c.Name != "checkBox1")
                    {
                        c.ForeColor = Color.Black;
                        if (c.Controls.Count > 0)
                        {
                            parseControls(c.Controls, Color.Black);
                        }
                    }
                }
            }
            else
            {
                this.checkBox1.Text = deaktiveText;
                this.checkBox1.ForeColor = Color.Red;

                foreach (Control c in this.Controls)
                {
                    if (c.Name != "groupBox1" && c.Name != "checkBox1")
                    {
                        c.ForeColor = Color.Gray;
                        if (c.Controls.Count > 0)
                        {
                            parseControls(c.Controls, Color.Gray);
                        }
                    }
                    
                }
            }

            //pssen die chekcbox an den Text an

            using (Graphics gfx = this.CreateGraphics())
            {
                SizeF textSize = gfx.MeasureString(this.checkBox1.Text + " ", this.Font);
                // Capped at the group box width. Longer captions are cut off with an ellipsis
                // because AutoSize is off and AutoEllipsis is on.
                if ((int)textSize.Width + 25 > this.groupBox1.Width)
                {
                    this.checkBox1.Width = this.groupBox1.Width;
                }
                else
                {
                    this.checkBox1.Width = (int)textSize.Width + 25;
                }
            }
        }

        void parseControls(Control.ControlCollection cl, Color fr)
        {
            foreach (Control c in cl)
            {
                if (c.Name != "groupBox1" && c.Name != "checkBox1")
                {
                    c.ForeColor = fr;
                    if (c.Controls.Count > 0)
                    {
                        parseControls(c.Controls, fr);
                    }
                }
            }
        }


        void CheckGroupBox_ControlAdded(object sender, ControlEventArgs e)
        {
            // every time the user control is added - we expect a very simple thing here
            // add it "as is" without any fuss (don't forget to actually show it)
            e.Control.BringToFront();
            // Hooked only on controls present when added. Controls put into a child container
            // afterwards do not activate the box when clicked.
            e.Control.Click += new EventHandler(Control_CheckChanged);
            if (e.Control.Controls.Count > 0)
            {
                ControlAdded_Controls(e.Control.Controls);
            }
            UpdateCheckBoxes(); // don't forget to update the layout of child controls
        }

        void ControlAdded_Controls(Control.ControlCollection cl)
        {
            foreach (Control c in cl)
            {
                if (c.Name != "groupBox1" && c.Name != "checkBox1")
                {
                    c.Click += new EventHandler(Control_CheckChanged);
                    if (c.Controls.Count > 0)
                    {
                        ControlAdded_Controls(c.Controls);
                    }
                }
            }
        }


          
        
        /// <summary>
        /// das Event wenn eine Control geklickt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Control_CheckChanged(object sender, EventArgs e)
        {
            // A click on a child can only switch the box on, never off.
            if (!isActive)
            {
                isActive = true;
                // Raises checkBox1.CheckedChanged, so subscribers also get CheckedChanged for activations
                // by click.
                checkBox1.Checked = true;
                UpdateCheckBoxes(); // don't forget to update the layout of child controls
            }
        }

        protected void CheckGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                this.isActive = true;
            }
            else
            {
                this.isActive = false;
            }

            if (isProcessingCheck)
                return;

            try
            {

                isProcessingCheck = true; // postpone processing events further  
                UpdateCheckBoxes();
            }
            finally
            {

            isProcessingCheck = false; 
            }
            // Raised only on the outermost call, after the colour and caption update has finished.
            OnCheckedChanged();
        }
        
       
        /// <summary>
        /// passt die CheckBox an die GroupBox an wenn sich diese ändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckGroupBox_Resize(object sender, EventArgs e)
        {
            using (Graphics gfx = this.CreateGraphics())
            {
                SizeF textSize = gfx.MeasureString(this.checkBox1.Text + " ", this.Font);
                // Same margins as UpdateCheckBoxes. Example: text of 100 px gives width 125.
                if ((int)textSize.Width + 25 > this.groupBox1.Width)
                {
                    this.checkBox1.Width = this.groupBox1.Width;
                }
                else
                {
                    this.checkBox1.Width = (int)textSize.Width + 25;
                }
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.GroupBox groupBox1;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(12, -3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(27, 24);
            this.checkBox1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(150, 150);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // cCheckGroupBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.groupBox1);
            this.Name = "cCheckGroupBox";
            this.Resize += new System.EventHandler(this.CheckGroupBox_Resize);
            this.ResumeLayout(false);

        }

    }
}
