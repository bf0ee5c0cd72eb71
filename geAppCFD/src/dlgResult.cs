/*
 * Shows a read-only, scrollable text result in a fixed-size window with a single close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace geAppCFD
{
	/// <summary>
	/// Resultado de un proceso (por ejemplo, la bitácora de una importación).
	/// </summary>
	public class dlgResult : Form
	{
		private TextBox txtResultado = new TextBox();
		private Button btnCerrar = new Button();

		public dlgResult()
		{
			this.Text = "Resultado";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(520, 320);
			txtResultado.Multiline = true;
			txtResultado.ReadOnly = true;
			txtResultado.ScrollBars = ScrollBars.Both;
			txtResultado.Location = new Point(10, 10);
			txtResultado.Size = new Size(500, 266);
			btnCerrar.Text = "&Cerrar";
			// The OK DialogResult closes the window when it is shown modally, and as AcceptButton
			// it also responds to Enter.
			btnCerrar.DialogResult = DialogResult.OK;
			btnCerrar.Location = new Point(435, 286);
			this.AcceptButton = btnCerrar;
			this.Controls.Add(txtResultado);
			this.Controls.Add(btnCerrar);
		}

		/// <summary>
		/// Replaces the whole displayed text.
		/// </summary>
		public void setData(string data)
		{
			txtResultado.Text = data;
		}
	}
}
