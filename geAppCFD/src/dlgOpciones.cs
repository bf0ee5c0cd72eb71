/*
 * Edits the application variables named by cAppVars through a dictionary that maps each variable
 * name to its control. load reads every value with getVarStrValue. save first checks the numeric
 * fields and the date and currency patterns, then writes every value with setVarValue. Check boxes
 * are stored as "1" or "0", the combo as its selected index and text boxes as trimmed text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace geAppCFD
{
	/// <summary>
	/// Opciones: las variables de cAppVars (formatos de los comprobantes, de fecha y de moneda,
	/// impuestos, retenciones y unidades predeterminados, tipo de comprobante).
	/// </summary>
	public class dlgOpciones : CFDFunctions.dlgEdicion
	{
		/// <summary>
		/// The stored value is the index in this array, so its order is part of the saved data.
		/// </summary>
		internal static readonly object[] tiposComprobante = { "CFD", "CFDI", "CFDI con CBB" };
		private Dictionary<string, Control> valores = new Dictionary<string, Control>();
		/// <summary>
		/// These variables must parse as non-negative invariant-culture numbers before anything is
		/// saved.
		/// </summary>
		private static readonly string[] numericas = { cAppVars.varNoDecimales(), cAppVars.varDefaultIVA(), cAppVars.varDefaultIEPS(), cAppVars.varDefaultISH() };

		public dlgOpciones() : base("Opciones")
		{
			texto("Formato de factura:", cAppVars.varFormatoFactura(), 200);
			texto("Formato nota crédito:", cAppVars.varFormatoNotaCredito(), 200);
			texto("Formato de recibo:", cAppVars.varFormatoRecibo(), 200);
			texto("Formato de fecha:", cAppVars.varFmtFecha(), 120);
			texto("Formato de moneda:", cAppVars.varFmtMoneda(), 120);
			texto("Decimales:", cAppVars.varNoDecimales(), 50);
			texto("IVA (%):", cAppVars.varDefaultIVA(), 50);
			valores[cAppVars.varRetencionIVA()] = row("", new CheckBox() { Text = "Aplicar retenciones de IVA" }, 250, 20);
			valores[cAppVars.varRetencionISR()] = row("", new CheckBox() { Text = "Aplicar retenciones de ISR" }, 250, 20);
			texto("IEPS (%):", cAppVars.varDefaultIEPS(), 50);
			texto("ISH (%):", cAppVars.varDefaultISH(), 50);
			ComboBox tipo = row("Tipo de comprobante:", new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList }, 200, 21);
			tipo.Items.AddRange(tiposComprobante);
			valores[cAppVars.varTipoComprobante()] = tipo;
			texto("Unidad en recibos:", cAppVars.varUnidadPredRecibo(), 120);
			texto("Unidad en facturas:", cAppVars.varUnidadPredFacturaNCredito(), 120);
			buttons();
		}

		private void texto(string etiqueta, string var, int ancho)
		{
			valores[var] = row(etiqueta, new TextBox(), ancho, 20);
		}

		public void load()
		{
			foreach (KeyValuePair<string, Control> v in valores)
			{
				string valor = cM.getVarStrValue(v.Key);
				// Any value other than "1" leaves the box unchecked; a combo value that is not an
				// integer from 0 to 2 falls back to index 1, so "7" or "" selects "CFDI".
				if (v.Value is CheckBox) ((CheckBox)v.Value).Checked = valor == "1";
				else if (v.Value is ComboBox) { int i; ((ComboBox)v.Value).SelectedIndex = int.TryParse(valor, out i) && i >= 0 && i < 3 ? i : 1; }
				else v.Value.Text = valor;
			}
		}

		protected override bool save()
		{
			double n;
			// The first invalid field gets focus and stops the save; for example "-2" or "1,5"
			// fail, while "16" or "0.5" pass.
			foreach (string var in numericas)
				if (!double.TryParse(valores[var].Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out n) || n < 0)
				{
					cM.showMsg("Escriba un número mayor o igual a cero.", MessageBoxIcon.Asterisk);
					valores[var].Focus();
					return false;
				}
			try
			{
				// Each pattern is tried on a sample value and the result is discarded; a pattern
				// that raises FormatException is rejected.
				DateTime.Today.ToString(valores[cAppVars.varFmtFecha()].Text);
				1.5.ToString(valores[cAppVars.varFmtMoneda()].Text);
			}
			catch (FormatException)
			{
				cM.showMsg("Formato de fecha o de moneda incorrecto.", MessageBoxIcon.Asterisk);
				return false;
			}
			foreach (KeyValuePair<string, Control> v in valores)
			{
				string valor = v.Value is CheckBox ? (((CheckBox)v.Value).Checked ? "1" : "0")
					: v.Value is ComboBox ? ((ComboBox)v.Value).SelectedIndex.ToString() : v.Value.Text.Trim();
				// Stops at the first failed write; variables written before it stay saved.
				if (!cM.setVarValue(v.Key, valor)) return false;
			}
			return true;
		}
	}
}
