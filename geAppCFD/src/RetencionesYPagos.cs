using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace geAppCFD
{
	public partial class frmMain
	{
		/// <summary>
		/// Constancias de retenciones: el ISR y el IVA retenidos en los comprobantes de la empresa,
		/// por cliente y periodo, dentro de la ventana principal; al cerrarse vuelve la vista principal.
		/// </summary>
		internal static class RetencionesYPagos
		{
			public static string LastError = "";

			public static bool Retenciones(Form owner)
			{
				try
				{
					frmMain main = (frmMain)owner;
					Form frm = new Form();
					frm.Text = "Constancias de retenciones";
					frm.MdiParent = main;
					frm.FormBorderStyle = FormBorderStyle.None;
					frm.Dock = DockStyle.Fill;
					DateTimePicker dtDesde = new DateTimePicker(), dtHasta = new DateTimePicker();
					dtDesde.Format = dtHasta.Format = DateTimePickerFormat.Short;
					dtDesde.Width = dtHasta.Width = 140;
					dtDesde.Value = new DateTime(DateTime.Today.Year, 1, 1);
					dtDesde.Name = "dtDesde";
					dtHasta.Name = "dtHasta";
					dtDesde.Location = new Point(60, 12);
					dtHasta.Location = new Point(280, 12);
					Button btnConsultar = new Button(), btnCerrar = new Button();
					btnConsultar.Name = "btnConsultar";
					btnConsultar.Text = "Consultar";
					btnConsultar.Location = new Point(500, 10);
					btnCerrar.Name = "btnCerrar";
					btnCerrar.Text = "Cerrar";
					btnCerrar.Location = new Point(590, 10);
					ListView lvw = new ListView();
					lvw.Name = "lvwRetenciones";
					lvw.View = View.Details;
					lvw.FullRowSelect = true;
					lvw.Location = new Point(12, 44);
					lvw.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					lvw.Size = new Size(main.ClientSize.Width - 24, main.ClientSize.Height - 120);
					foreach (string c in new string[] { "Cliente", "RFC", "Comprobantes", "Subtotal", "Ret. ISR", "Ret. IVA" })
						lvw.Columns.Add(c, c == "Cliente" ? 300 : 110, c == "Cliente" || c == "RFC" ? HorizontalAlignment.Left : HorizontalAlignment.Right);
					btnConsultar.Click += (s, e) => consultar(main, lvw, dtDesde.Value, dtHasta.Value);
					btnCerrar.Click += (s, e) => frm.Close();
					frm.FormClosed += (s, e) => main.restoreDefault();
					frm.Controls.AddRange(new Control[] { new Label() { Text = "Desde:", Location = new Point(12, 15), AutoSize = true }, dtDesde,
						new Label() { Text = "Hasta:", Location = new Point(232, 15), AutoSize = true }, dtHasta, btnConsultar, btnCerrar, lvw });
					frm.Show();
					consultar(main, lvw, dtDesde.Value, dtHasta.Value);
					return true;
				}
				catch (Exception e)
				{
					LastError = e.Message;
					return false;
				}
			}

			/// <summary>Las retenciones de los comprobantes pagados del periodo, por cliente (las notas de crédito restan), y su total.</summary>
			private static void consultar(frmMain main, ListView lvw, DateTime desde, DateTime hasta)
			{
				OleDbCommand cmd = main.connection.CreateCommand();
				cmd.CommandText = "SELECT Cliente.NombreFiscal, Cliente.RFC, COUNT(*) AS Comprobantes, " +
					"SUM(IIf(Comprobante.Documento=2, -Comprobante.Subtotal, Comprobante.Subtotal)) AS Subtotal, " +
					"SUM(IIf(Comprobante.Documento=2, -Comprobante.RetencionISR, Comprobante.RetencionISR)) AS RetISR, " +
					"SUM(IIf(Comprobante.Documento=2, -Comprobante.RetencionIVA, Comprobante.RetencionIVA)) AS RetIVA " +
					"FROM Comprobante INNER JOIN Cliente ON Comprobante.Cliente = Cliente.Sys_PK " +
					"WHERE Comprobante.Status = 1 AND (Comprobante.RetencionISR <> 0 OR Comprobante.RetencionIVA <> 0) " +
					"AND (Year(Comprobante.FechaHora) * 10000 + Month(Comprobante.FechaHora) * 100 + Day(Comprobante.FechaHora)) BETWEEN ? AND ? " +
					"GROUP BY Cliente.NombreFiscal, Cliente.RFC ORDER BY Cliente.NombreFiscal";
				cmd.Parameters.AddWithValue("?", desde.Year * 10000 + desde.Month * 100 + desde.Day);
				cmd.Parameters.AddWithValue("?", hasta.Year * 10000 + hasta.Month * 100 + hasta.Day);
				DataTable dt = new DataTable();
				new OleDbDataAdapter(cmd).Fill(dt);
				lvw.Items.Clear();
				double[] total = new double[3];
				foreach (DataRow r in dt.Rows)
				{
					ListViewItem i = lvw.Items.Add(r["NombreFiscal"].ToString());
					i.SubItems.Add(r["RFC"].ToString());
					i.SubItems.Add(r["Comprobantes"].ToString());
					for (int k = 0; k < 3; k++)
					{
						double v = Convert.ToDouble(r[3 + k]);
						total[k] += v;
						i.SubItems.Add(v.ToString(main.currencyFormat));
					}
				}
				ListViewItem t = lvw.Items.Add("Total");
				t.SubItems.Add("");
				t.SubItems.Add("");
				foreach (double v in total) t.SubItems.Add(v.ToString(main.currencyFormat));
			}
		}
	}
}
