/*
 * Shows a dialog that checks an account against the wsapptools web service and lets the caller
 * read back the chosen account type, user name and typed password. The password is hashed with MD5
 * into lowercase hex before it is sent. The service answers with an account type, where only 1 or
 * 2 is accepted. btnCheckAcc.Tag holds the dialog's state: null means the fields can be edited and
 * checked, while "1" means an account has been verified, the fields are locked and OK is enabled.
 * fMain must be set before the form loads, because change reads the account type name from it and
 * the update check compares against its current account.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

namespace geAppCFD
{
	public class dlgInitAccount : Form
	{
		public frmMain fMain;
		private geAppCFD.wsapptools.Service apptService;
		private Button btnCancel;
		private Button btnOK;
        /// <summary>
        /// Stays FV_Without_Account until a check succeeds; Cancel and every new check reset it, so
        /// a caller reading it after Cancel never sees an earlier result.
        /// </summary>
        public frmMain.enumSystemAccounType SaccTyp = frmMain.enumSystemAccounType.FV_Without_Account;

		private Label label1;
		private Label label2;
		private Label lblTitle;
		private GroupBox groupBox1;
		private TextBox txtPWD;
		private TextBox txtUser;
		private PictureBox pictureBox1;
		private Button btnCheckAcc;
		private Label lblType;
		private System.ComponentModel.IContainer components = null;
		//------------------------------//

		public dlgInitAccount()
		{
			InitializeComponent();
		}

		private bool justToChage = false;
		public bool buttonCancel = false;
		public void setCurrentSystemAccountType(String sUsr, String sPwd, frmMain.enumSystemAccounType eSAccountType)
		{
			// Environment.Version is the common language runtime version, not the application's
			// version.
			Text = "Información de la cuenta y licencia. [" + Environment.Version.Major + "." + Environment.Version.Minor + "." + Environment.Version.Revision + "]";
			lblTitle.Text = "El sistema se encuentra activado con los siguientes datos:";

            SaccTyp = eSAccountType;
            txtUser.Text = sUsr;
			txtPWD.Text = sPwd;
			// change runs before justToChage is set, leaving the preloaded user and password
			// editable so they can be checked again as an update.
			change(true);
			btnCheckAcc.Text = "Actualizar...";
			btnCancel.Text = "Cerrar";
			justToChage = true;
		}

		//---------------------//
		private void dlgInitAccount_Load(object sender, EventArgs e)
		{
			btnOK.Enabled = false;
			try
			{
				apptService = new geAppCFD.wsapptools.Service();
			}
			catch (Exception x)
			{
				// When the service cannot be created, the inputs and check button are disabled, so
				// the only actions left are the buttons along the bottom.
				msg("Error al conectar con el servidor (ixvarel.net). " + x.Message, MessageBoxIcon.Error);
				txtUser.Enabled = false;
				txtPWD.Enabled = false;
				btnCheckAcc.Enabled = false;
			}
		}

		#region Utilerias

		private void msg(String m, MessageBoxIcon icon)
		{
			MessageBox.Show(m, Text, MessageBoxButtons.OK, icon);
		}
		
		#endregion

		///////////////// VERIFICAR CUENTA

        private void btnCheckAcc_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-null Tag means an account was already verified, so this click only unlocks
                // the fields for a new check and sends no request.
                if (btnCheckAcc.Tag != null)
                {
                    change(true);
                    return;
                }

                SaccTyp = frmMain.enumSystemAccounType.FV_Without_Account;
                change(true);

                if (txtUser.Text.Trim() == "")
                {
                    msg("Escriba el nombre de usuario.", MessageBoxIcon.Information);
                    txtUser.Focus();
                    return;
                }

                // Unlike the user name, the password is not trimmed, so a password of only spaces
                // passes this test.
                if (txtPWD.Text == "")
                {
                    msg("Escriba la contraseña.", MessageBoxIcon.Information);
                    txtPWD.Focus();
                    return;
                }

                //VERIFICAR CUENTA-----/
                MD5CryptoServiceProvider cryp = new MD5CryptoServiceProvider();
                byte[] data = cryp.ComputeHash(Encoding.Default.GetBytes(txtPWD.Text));
                String sPwd = "";
                int x;
                // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a 32-character
                // string.
                for (x = 0; x < data.Length; x++)
                {
                    sPwd = sPwd + data[x].ToString("x2");
                }
                cryp = null;

                geAppCFD.wsapptools.stringAnswer rsp = apptService.getAccountType(txtUser.Text, sPwd);
                if (rsp.Error)
                {
                    msg(rsp.ErrorValue, MessageBoxIcon.Warning);
                }
                else
                {
                    // A reply that is not a number throws here, and the outer catch shows the
                    // message without changing the account state.
                    int accType = Convert.ToInt32(rsp.StrValue);
                    switch (accType)
                    {
                        case 1:
                        case 2:
                            SaccTyp = (frmMain.enumSystemAccounType)accType;
                            change(false);
                            break;
                        default:    
                            msg("Cuenta inválida. Verifique los datos de su cuenta.", MessageBoxIcon.Warning);
                            break;
                    }
                    
                    // In update mode this warns when both the type and the user name, compared
                    // without case, match the main form's current account; the result still stays
                    // selected.
                    if (justToChage && this.SaccTyp == this.fMain.systemAccountType & this.txtUser.Text.ToLower() == this.fMain.accountUserNameFV.ToLower())
                    {
                        msg("El tipo de cuenta no ha cambiado. No intente actualizar.", MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception x)
            {
                msg(x.Message, MessageBoxIcon.Warning);
            }
        }

		///////////////// CANCELAR
        private void btnCancel_Click(object sender, EventArgs e)
        {
            buttonCancel = true;
            SaccTyp = frmMain.enumSystemAccounType.FV_Without_Account;
            this.Hide();
        }

		///////////////// ACEPTAR
      
		private void btnOK_Click(object sender, EventArgs e)
        {
			this.Hide();
		}
		
		//////////////
		private void dlgInitAccount_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// If the service was never created, apptService is null and the empty catch
				// ignores the exception, so fMain is not cleared in that case.
				apptService.Dispose();
				apptService = null;
                fMain = null;
            }
			catch (Exception x)
			{
			}
		}
		
		//------------

		private void change(bool canCheck)
		{
			if (canCheck)
			{
				btnCheckAcc.Text = "Verificar cuenta";
				btnCheckAcc.Tag = null;

				txtUser.Enabled = true;
				txtPWD.Enabled = true;
				txtUser.Focus();
				
				btnOK.Enabled = false;
			}
			else
			{
				btnCheckAcc.Text = "Cambiar";
				btnCheckAcc.Tag = "1";

				txtUser.Enabled = false;
				txtPWD.Enabled = false;

                btnOK.Enabled = true;
			}

            // Runs on every state change and needs fMain set; a null fMain throws here.
            lblType.Text = "Tipo de cuenta: " + fMain.getAccountTypeName(SaccTyp);

        }
		/// <summary>
		/// Returns the box text exactly as typed, without trimming, and the password below is plain
		/// text rather than the hash sent to the service.
		/// </summary>
		public String getUser()
        {
            return txtUser.Text;
        }

        public String getPwd()
        {
            return txtPWD.Text; 
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnCancel has DialogResult set to Cancel while btnOK has none, so OK only hides the form
		/// through its handler. The password box masks its input, and with ControlBox off the form
		/// can only be left through its buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInitAccount));
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.label1 = new Label();
			this.label2 = new Label();
			this.lblTitle = new Label();
			this.groupBox1 = new GroupBox();
			this.btnCheckAcc = new Button();
			this.lblType = new Label();
			this.txtPWD = new TextBox();
			this.txtUser = new TextBox();
			this.pictureBox1 = new PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new Point(277, 219);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(68, 26);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Enabled = false;
			this.btnOK.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new Point(203, 219);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(68, 26);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "Aceptar";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = Color.Gray;
			this.label1.Location = new Point(144, 16);
			this.label1.Name = "label1";
			this.label1.Size = new Size(190, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "Dirección de correo electrónico:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = Color.Gray;
			this.label2.Location = new Point(144, 55);
			this.label2.Name = "label2";
			this.label2.Size = new Size(75, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Contraseña:";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.ForeColor = Color.FromArgb(41, 132, 175);
			this.lblTitle.Location = new Point(5, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(292, 28);
			this.lblTitle.TabIndex = 9;
			this.lblTitle.Text = "Active el sistema ingresando los datos de tu cuenta de CalneVo.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnCheckAcc);
			this.groupBox1.Controls.Add(this.lblType);
			this.groupBox1.Controls.Add(this.txtPWD);
			this.groupBox1.Controls.Add(this.txtUser);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(337, 173);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			// 
			// btnCheckAcc
			// 
			this.btnCheckAcc.BackColor = Color.FromArgb(255, 255, 192);
			this.btnCheckAcc.Location = new Point(147, 97);
			this.btnCheckAcc.Name = "btnCheckAcc";
			this.btnCheckAcc.Size = new Size(93, 31);
			this.btnCheckAcc.TabIndex = 13;
			this.btnCheckAcc.Text = "Verificar cuenta";
			this.btnCheckAcc.UseVisualStyleBackColor = false;
			this.btnCheckAcc.Click += new EventHandler(this.btnCheckAcc_Click);
			// 
			// lblType
			// 
			this.lblType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblType.ForeColor = Color.FromArgb(41, 132, 175);
			this.lblType.Location = new Point(62, 144);
			this.lblType.Name = "lblType";
			this.lblType.Size = new Size(266, 14);
			this.lblType.TabIndex = 12;
			this.lblType.Text = "Tipo de cuenta: (Indefinido)";
			this.lblType.TextAlign = ContentAlignment.TopRight;
			// 
			// txtPWD
			// 
			this.txtPWD.Location = new Point(147, 71);
			this.txtPWD.Name = "txtPWD";
			this.txtPWD.Size = new Size(142, 20);
			this.txtPWD.TabIndex = 11;
			this.txtPWD.UseSystemPasswordChar = true;
			// 
			// txtUser
			// 
			this.txtUser.Location = new Point(147, 33);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new Size(181, 20);
			this.txtUser.TabIndex = 10;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new Point(6, 19);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(132, 150);
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// dlgInitAccount
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(352, 249);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInitAccount";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Activar sistema";
			this.Load += new EventHandler(this.dlgInitAccount_Load);
			this.FormClosing += new FormClosingEventHandler(this.dlgInitAccount_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
