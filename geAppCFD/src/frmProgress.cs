using System;
using System.Drawing;
using System.Windows.Forms;

namespace geAppCFD
{
	/// <summary>
	/// Ventana de avance de un proceso: su título, el del proceso y el paso en curso.
	/// </summary>
	public class frmProgress : Form
	{
		private Label lblProceso = new Label();
		private ListBox lstPasos = new ListBox();
		private bool autoClear = false;

		public frmProgress()
		{
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(420, 180);
			this.ShowInTaskbar = false;
			lblProceso.Location = new Point(10, 10);
			lblProceso.Size = new Size(400, 18);
			lstPasos.Location = new Point(10, 34);
			lstPasos.Size = new Size(400, 136);
			this.Controls.Add(lblProceso);
			this.Controls.Add(lstPasos);
		}

		/// <summary>Con autoClear sólo se muestra el último paso.</summary>
		public void setAutoClear(bool autoClear)
		{
			this.autoClear = autoClear;
		}

		public void setFormTitle(string title)
		{
			this.Text = title;
		}

		public void setProcessTitle(string title)
		{
			lblProceso.Text = title;
		}

		public void next(string paso)
		{
			if (autoClear) lstPasos.Items.Clear();
			lstPasos.Items.Add(paso);
			lstPasos.TopIndex = lstPasos.Items.Count - 1;
			Application.DoEvents();
		}
	}
}
