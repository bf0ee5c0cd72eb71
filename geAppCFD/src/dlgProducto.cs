/*
 * Edits one product or service record. addNew starts a record with the given unit and VAT and zero
 * price and IEPS, and load(pk) fills the boxes, showing numbers in invariant culture. save checks
 * that code and description are present, that the three numbers are valid and that the code is
 * unique, then copies the boxes into the Producto and updates it.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;
using EDOInvoice;

namespace geAppCFD
{
	/// <summary>
	/// Producto o servicio: código (único), descripción, unidad, precio, tasas de IVA e IEPS,
	/// notas y los tres datos adicionales que la importación llena.
	/// </summary>
	public class dlgProducto : CFDFunctions.dlgEdicion
	{
		public Producto producto = new Producto();
		private TextBox txtCodigo, txtDescripcion, txtUnidad, txtPrecio, txtIVA, txtIEPS, txtNotas, txtCA1, txtCA2, txtCA3;

		public dlgProducto() : base("Concepto")
		{
			txtCodigo = row("Código:", new TextBox(), 120, 20);
			txtDescripcion = row("Descripción:", new TextBox(), 280, 20);
			txtUnidad = row("Unidad:", new TextBox(), 120, 20);
			txtPrecio = row("Precio:", new TextBox(), 100, 20);
			txtIVA = row("IVA (%):", new TextBox(), 60, 20);
			txtIEPS = row("IEPS (%):", new TextBox(), 60, 20);
			txtNotas = row("Notas:", new TextBox(), 280, 20);
			txtCA1 = row("Dato adicional 1:", new TextBox(), 280, 20);
			txtCA2 = row("Dato adicional 2:", new TextBox(), 280, 20);
			txtCA3 = row("Dato adicional 3:", new TextBox(), 280, 20);
			buttons();
		}

		/// <summary>Un producto nuevo con la unidad y el IVA predeterminados de las opciones.</summary>
		public void addNew(string unidad, string iva)
		{
			// Only the defaulted boxes are set; the others keep whatever they already hold.
			producto.connection = cM.connection;
			producto.addNew();
			txtUnidad.Text = unidad;
			txtIVA.Text = iva;
			txtPrecio.Text = "0";
			txtIEPS.Text = "0";
		}

		/// <summary>
		/// Returns false after showing the load error.
		/// </summary>
		public bool load(long pk)
		{
			producto.connection = cM.connection;
			if (!producto.loadBySys_PK(pk))
			{
				cM.showMsg("Error al cargar el concepto. " + producto.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			txtCodigo.Text = producto.Codigo;
			txtDescripcion.Text = producto.Descripcion;
			txtUnidad.Text = producto.Unidad;
			// Invariant culture keeps the decimal point, so numero can parse the value back
			// regardless of the system culture.
			txtPrecio.Text = producto.Precio.ToString(CultureInfo.InvariantCulture);
			txtIVA.Text = producto.Impuesto1.ToString(CultureInfo.InvariantCulture);
			txtIEPS.Text = producto.Impuesto2.ToString(CultureInfo.InvariantCulture);
			txtNotas.Text = producto.Notas;
			txtCA1.Text = producto.CA1;
			txtCA2.Text = producto.CA2;
			txtCA3.Text = producto.CA3;
			return true;
		}

		/// <summary>
		/// A blank box counts as 0. Unparsable or negative input shows "&lt;nombre&gt; incorrecto."
		/// and focuses the box. NumberStyles.Float allows no thousands separator, so "1,5" fails
		/// while "1.5" and "" succeed.
		/// </summary>
		private bool numero(TextBox box, string nombre, out double n)
		{
			if (double.TryParse(box.Text.Trim() == "" ? "0" : box.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out n) && n >= 0) return true;
			cM.showMsg(nombre + " incorrecto.", MessageBoxIcon.Asterisk);
			box.Focus();
			return false;
		}

		protected override bool save()
		{
			double precio, iva, ieps;
			if (txtCodigo.Text.Trim() == "" || txtDescripcion.Text.Trim() == "")
			{
				cM.showMsg("Escriba el código y la descripción del concepto.", MessageBoxIcon.Asterisk);
				return false;
			}
			// Short-circuit reports only the first bad number.
			if (!numero(txtPrecio, "Precio", out precio) || !numero(txtIVA, "IVA", out iva) || !numero(txtIEPS, "IEPS", out ieps)) return false;
			OleDbCommand cmd = cM.connection.CreateCommand();
			// Excluding this record's own key lets an edited product keep its code.
			cmd.CommandText = "SELECT COUNT(*) FROM Producto WHERE Codigo=? AND Sys_PK<>?";
			cmd.Parameters.AddWithValue("?", txtCodigo.Text.Trim());
			cmd.Parameters.AddWithValue("?", producto.sys_PK);
			if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
			{
				cM.showMsg("Ya existe un concepto con el código " + txtCodigo.Text.Trim() + ".", MessageBoxIcon.Asterisk);
				return false;
			}
			producto.Codigo = txtCodigo.Text.Trim();
			producto.Descripcion = txtDescripcion.Text.Trim();
			producto.Unidad = txtUnidad.Text.Trim();
			producto.Precio = precio;
			// Impuesto1 holds the VAT rate and Impuesto2 the IEPS rate, matching load.
			producto.Impuesto1 = iva;
			producto.Impuesto2 = ieps;
			producto.Notas = txtNotas.Text.Trim();
			producto.CA1 = txtCA1.Text.Trim();
			producto.CA2 = txtCA2.Text.Trim();
			producto.CA3 = txtCA3.Text.Trim();
			if (!producto.update())
			{
				cM.showMsg("Error al guardar. " + producto.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
	}
}
