/*
 * Fills the shared lvwRecords list view with either fiscal documents or products, read through the
 * form's OleDb connection, and wires toolbar and menu events to the form's other actions. The two
 * document loaders build a WHERE clause from the toolbar combos (document type, currency, month,
 * year, status, type), run one joined query and add one row per document. Credit notes are
 * negated, so each column and the summary label show net amounts. After loading, each loader
 * reselects the row whose key was passed in, or selects the first row when that key is below 1.
 * The filter combos' change events rerun showLVW_Invoice, so any filter change reloads the list.
 */
using System;
using System.Windows.Forms;
using System.Net.Mail;

namespace geAppCFD
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Loads the document list with the CFD columns (CFD, Reportado) and returns true on
		/// success; returns false while the form is loading, after a failed query, or on any
		/// exception, which is shown in a message box.
		/// </summary>
		private bool InvoiceCFD(long currSelectedKey)
		{
			System.Data.OleDb.OleDbDataReader l_rst_DataReader1 = null;
			
			try
			{
				// While loading is set, no query runs, so combo change events that fire during
				// startup do nothing here.
				if (this.loading) return false;
				// Default module; the type combo below replaces it with NotaCredito or Recibos for
				// keys 2 and 3, while key 0 keeps Facturas but adds no Documento filter.
				this.currModule = frmMain.enumModule.Facturas;
						
				// Every fragment added here starts with " AND ", because it is appended straight
				// after str_comando in the WHERE clause.
				string str_MasFiltros="";
				
				if (this.tsCmbInvoiceType.SelectedItem!=null) 
				{
					// Keys 1, 2 and 3 limit Comprobante.Documento to the same number and set the
					// module and caption; key 0 only changes the caption and shows all document
					// types.
					switch (Convert.ToInt64(((geAppCFD.cFieldValue)this.tsCmbInvoiceType.SelectedItem).key))
					{
						case 0:
							lblModule.Text = "Comprobantes";
							break;
						case 1:
							this.currModule = frmMain.enumModule.Facturas;
							lblModule.Text = "Comprobantes [Facturas]";
							str_MasFiltros = str_MasFiltros+" AND Comprobante.Documento=1";
							break;
						case 2:
							this.currModule = frmMain.enumModule.NotaCredito;
							lblModule.Text = "Comprobantes [Notas de crédito]";
							str_MasFiltros = str_MasFiltros+" AND Comprobante.Documento=2";
							break;
						case 3:
							this.currModule = frmMain.enumModule.Recibos;
							lblModule.Text = "Comprobantes [Recibos]";
							str_MasFiltros = str_MasFiltros + " AND Comprobante.Documento=3";
							break;
					}
				}
				
				if (this.tsCmbDivisa.SelectedItem!=null) 
				{
					// The selected currency key is written straight into the SQL text as the
					// IDivisa value.
					str_MasFiltros = str_MasFiltros + " AND Comprobante.IDivisa=" + ((geAppCFD.cFieldValue)this.tsCmbDivisa.SelectedItem).key.ToString();
				}

				// SelectedIndex is zero-based, so index 0 gives month 1; any index that yields 13
				// or more drops the month filter, and no selection (-1) gives month 0.
				int l_int_Month = ((this.tsCmbMonth.SelectedIndex)+1);
				string l_str_Year = this.tsCmbYear.Text;
				int l_int_Year;
				// If the year text does not parse, l_int_Year stays 0 and the year filter below
				// becomes Year(...)=0.
				int.TryParse(l_str_Year, out l_int_Year);
				
				if (l_int_Month<13) str_MasFiltros=str_MasFiltros+" AND Month(Comprobante.FechaHora)="+l_int_Month.ToString()+" ";
				// The year filter is always added, even when the month filter was dropped, so the
				// list covers the whole selected year.
				str_MasFiltros=str_MasFiltros+" AND Year(Comprobante.FechaHora)="+l_int_Year.ToString();
				
				// A status key of -1 means no status filter; any other key is matched against
				// Comprobante.Status.
				if (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key) != -1)
					str_MasFiltros = str_MasFiltros + " AND Comprobante.Status=" + ((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key.ToString();
				
				// Runs after currModule and the caption are set, so it sees the module chosen
				// above.
				onModuleClick();
			
				// Columns are rebuilt on every call, and their order must match the order in which
				// SubItems are added in the read loop.
				lvwRecords.Items.Clear();
				lvwRecords.Columns.Clear();
				lvwRecords.Columns.Add("Documento",70,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Folio",			90,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Fecha",			80,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Cliente",		240,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Subtotal",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Descuentos",	80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("IVA",			80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("IEPS",			80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("ISH",			80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("OtrosTralados", 80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Ret ISR",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Ret IVA",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("OtrasRetenciones", 80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Total",			80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Status",60,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("CFD",			40,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Reportado",		65,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Notas",			250,System.Windows.Forms.HorizontalAlignment.Left);
				
				// Columns 9 (OtrosTralados) and 12 (OtrasRetenciones) get width 0 unless the CFD
				// type is Contpaq_2015; their values are still filled in and still counted in the
				// row Total and the summary.
				if (CFDFunct.tipoComprobanteAGenerar != CFDFunctions.cMain.tipoComprobante.Contpaq_2015)
				{
					lvwRecords.Columns[9].Width = 0;
					lvwRecords.Columns[12].Width = 0;
				}
				
				// A status key of 0 forces the type combo back to its first entry and locks it;
				// other statuses unlock it.
				if (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key) == 0)
				{
					tsCmbTipo.SelectedIndex = 0;
					tsCmbTipo.Enabled = false;
				}
				else	tsCmbTipo.Enabled = true;
				
				string str_comando = "";
				// A missing ut_CFD row has a null uf_Tipo, which iif turns into 2 or 3, so
				// documents without a CFD record pass each of these type filters.
				switch (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbTipo.SelectedItem).key))
				{
					case 0: //Todos
						str_comando = "(iif(isnull(ut_CFD.uf_Tipo),2,ut_CFD.uf_Tipo)=2 OR iif(isnull(ut_CFD.uf_Tipo),3,ut_CFD.uf_Tipo)=3)";
						break;
					case 2:
						str_comando = "iif(isnull(ut_CFD.uf_Tipo),2,ut_CFD.uf_Tipo)=2 ";
						break;
					case 3:
						str_comando = "iif(isnull(ut_CFD.uf_Tipo),3,ut_CFD.uf_Tipo)=3 ";
						break;
				}
				
				System.Data.OleDb.OleDbCommand l_cmd_Comando1 = connection.CreateCommand();
				l_cmd_Comando1.CommandType = System.Data.CommandType.Text;
				// The column positions in the trailing comments are the reader indexes used below;
				// Total is computed in SQL and includes Impuesto2, which has no column of its own,
				// and Reportado is 'SI' only when a CFD row exists and its log row has
				// uf_Reportado set.
				l_cmd_Comando1.CommandText = "SELECT Comprobante.Sys_PK,"+//0
										"Comprobante.Folio,"+//1
										"Comprobante.FechaHora,"+ //2
										"Cliente.NombreFiscal,"+ //3
										"Comprobante.Subtotal,"+ //4
										"Comprobante.Descuentos,"+ //5
										"Comprobante.Impuesto1,"+ //6
										"Comprobante.IEPS,"+//7
										"Comprobante.ISH,"+//8
										"Comprobante.RetencionISR,"+ //9
										"Comprobante.RetencionIVA,"+//10
										"(Comprobante.Subtotal" +
										"-Comprobante.Descuentos" +
										"+Comprobante.Impuesto1" +
										"+Comprobante.Impuesto2" +
										"+Comprobante.IEPS"+
										"+Comprobante.ISH"+
										"-Comprobante.RetencionISR"+
										"-Comprobante.RetencionIVA) AS Total, "+//11
										"iif(isnull(ut_CFD.Sys_PK),'NO','SI') AS CFD, "+//12
										"iif(isnull(ut_CFD.Sys_PK),'NO',iif(ut_CFDBitacora.uf_Reportado,'SI','NO')) AS Reportado,"+ //13
										"Comprobante.Notas,"+ //14
										"cStatus.Const AS DescStatus,"+//15
										"Comprobante.Documento,"+ //16
										"BlockDocumentos.Serie," + //17
										"qrySumOtrosImpuestosLocales.ImpLocalTraslados," + //18
										"qrySumOtrosImpuestosLocales.ImpLocalRetenciones " + //19
										"FROM ((((Comprobante INNER JOIN Cliente ON Comprobante.Cliente=Cliente.Sys_PK) INNER JOIN cStatus ON Comprobante.Status=cStatus.ID) "+
										"INNER JOIN BlockDocumentos ON Comprobante.Block=BlockDocumentos.Sys_PK) "+
										"LEFT JOIN (ut_CFD LEFT JOIN ut_CFDBitacora ON ut_CFD.Sys_PK=ut_CFDBitacora.uf_CFD) ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) " +
										"LEFT JOIN qrySumOtrosImpuestosLocales ON Comprobante.Sys_PK=qrySumOtrosImpuestosLocales.FK_Comprobante " +
										" WHERE " + str_comando +
										str_MasFiltros+
										" ORDER BY Comprobante.Documento,Comprobante.Folio,Comprobante.FechaHora";
				l_rst_DataReader1 = l_cmd_Comando1.ExecuteReader();
				
				if (l_rst_DataReader1 == null)
				{
					msg("Error al consultar base de datos.", System.Windows.Forms.MessageBoxIcon.Exclamation);
					return false;
				}
				
				// Running totals for the summary label; each one sums the signed per-row values,
				// so credit notes reduce them.
				double l_dbl_SumSubt = 0;
				double l_dbl_SumDesc= 0;
				double l_dbl_SumIVA = 0;
				double l_dbl_SumIEPS= 0;
				double l_dbl_SumISH= 0;
				double l_dbl_SumIR= 0;
				double l_dbl_SumRI= 0;
				double l_dbl_SumTotal = 0;
				double l_dbl_SumImpLocales = 0;
				double l_dbl_SumImpLocalesRet = 0;
				// Per-row local taxes from qrySumOtrosImpuestosLocales, reset on every row so a
				// value never carries over from the previous document.
				double SumImpLocales = 0;
				double SumImpLocalesRetenciones = 0;
				string strDocumnetEspanish="";
				int int_documentSing=1;
				
				// The sign switch below reads column 16 (Documento): only type 2 gets -1, and
				// types 1, 3 and any unknown value get +1, with unknown types shown with an empty
				// document name.
				while (l_rst_DataReader1.Read())
				{
					// Obtenemos los signos

					switch (Convert.ToInt64(l_rst_DataReader1.GetValue(16)))
					{
						case 1: //Factura
							int_documentSing = 1;
							strDocumnetEspanish = "Factura";
							break;
						case 2: //Nota de Crédito
							int_documentSing = -1;
							strDocumnetEspanish = "Nota Crédito";
							break;
						case 3: //Recibo
							int_documentSing = 1;
							strDocumnetEspanish = "Recibo";
							break;
						default:
							int_documentSing = 1;
							strDocumnetEspanish="";
							break;
					}
					
					// Tag holds the Comprobante Sys_PK, which is compared against currSelectedKey
					// further down to restore the selection.
					System.Windows.Forms.ListViewItem item = lvwRecords.Items.Add(strDocumnetEspanish);
					item.Tag = l_rst_DataReader1.GetValue(0);
					// Serie+Folio
					item.SubItems.Add(l_rst_DataReader1.GetValue(17).ToString() + Convert.ToInt64(l_rst_DataReader1.GetValue(1)).ToString(folioFormat));
					// Fecha
					item.SubItems.Add(Convert.ToDateTime(l_rst_DataReader1.GetValue(2)).ToString(dateFormat));
					// Cliente
					item.SubItems.Add(l_rst_DataReader1.GetValue(3).ToString());
					
					// Every amount is multiplied by the sign, so a credit note with subtotal 100
					// shows -100.00 and lowers l_dbl_SumSubt by 100.
					double l_dbl_Subt = Convert.ToDouble(l_rst_DataReader1.GetValue(4))*int_documentSing;
					double l_dbl_Desc = Convert.ToDouble(l_rst_DataReader1.GetValue(5))*int_documentSing;
					double l_dbl_IVA = Convert.ToDouble(l_rst_DataReader1.GetValue(6))*int_documentSing;
					double l_dbl_IEPS = Convert.ToDouble(l_rst_DataReader1.GetValue(7))*int_documentSing;
					double l_dbl_ISH = Convert.ToDouble(l_rst_DataReader1.GetValue(8))*int_documentSing;
					double l_dbl_IR = Convert.ToDouble(l_rst_DataReader1.GetValue(9))*int_documentSing;
					double l_dbl_RI = Convert.ToDouble(l_rst_DataReader1.GetValue(10))*int_documentSing;
					double l_dbl_total = Convert.ToDouble(l_rst_DataReader1.GetValue(11))*int_documentSing;
					
					// Columns 18 and 19 come from a LEFT JOIN, so documents without local taxes
					// return DBNull and count as 0.
					if (l_rst_DataReader1.GetValue(18) != null && !Convert.IsDBNull(l_rst_DataReader1.GetValue(18)))
						SumImpLocales = Convert.ToDouble(l_rst_DataReader1.GetValue(18)) * int_documentSing;
					else
						SumImpLocales = 0;


					if (l_rst_DataReader1.GetValue(19) != null && !Convert.IsDBNull(l_rst_DataReader1.GetValue(19)))
						SumImpLocalesRetenciones = Convert.ToDouble(l_rst_DataReader1.GetValue(19)) * int_documentSing;
					else
						SumImpLocalesRetenciones = 0;

					// Adds local taxes to the SQL total and subtracts local withholdings; for
					// example, a SQL total of 116 with 2 transferred and 1 withheld gives 117, and
					// for a credit note -116 + (-2) - (-1) = -117.
					l_dbl_total = l_dbl_total + SumImpLocales - SumImpLocalesRetenciones;

					// These sixteen SubItems plus the item's own text fill the eighteen columns in
					// the order added above, with the local-tax values placed between ISH and Ret
					// ISR.
					item.SubItems.Add(l_dbl_Subt.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_Desc.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IVA.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IEPS.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_ISH.ToString(currencyFormat));
					item.SubItems.Add(SumImpLocales.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IR.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_RI.ToString(currencyFormat));
					item.SubItems.Add(SumImpLocalesRetenciones.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_total.ToString(currencyFormat));
					item.SubItems.Add(l_rst_DataReader1.GetValue(15).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(12).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(13).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(14).ToString());
					
					l_dbl_SumSubt = l_dbl_SumSubt + l_dbl_Subt;
					l_dbl_SumDesc = l_dbl_SumDesc + l_dbl_Desc;
					l_dbl_SumIVA = l_dbl_SumIVA + l_dbl_IVA;
					l_dbl_SumIEPS = l_dbl_SumIEPS + l_dbl_IEPS;
					l_dbl_SumISH = l_dbl_SumISH + l_dbl_ISH;
					l_dbl_SumIR = l_dbl_SumIR + l_dbl_IR;
					l_dbl_SumRI = l_dbl_SumRI + l_dbl_RI;
					l_dbl_SumTotal = l_dbl_SumTotal + l_dbl_total;

					l_dbl_SumImpLocales = l_dbl_SumImpLocales + SumImpLocales;
					l_dbl_SumImpLocalesRet = l_dbl_SumImpLocalesRet + SumImpLocalesRetenciones;

					// Selects the row whose key matches the caller's key, so a reload after an
					// edit keeps the same document highlighted.
					if ( Convert.ToInt64(item.Tag) == currSelectedKey )
					{
						item.Selected = true;
					}
				}
				
				// The reader is closed and disposed here on the success path; the catch block only
				// closes it.
				l_rst_DataReader1.Close();
				l_rst_DataReader1.Dispose();
				l_rst_DataReader1 = null;
				// One summary line with the signed sum of each column, including the two local-tax
				// columns even when they are hidden.
				lblSumInvoice.Text = "<Subt>: "+l_dbl_SumSubt.ToString(currencyFormat)+
									" <Desc>: "+l_dbl_SumDesc.ToString(currencyFormat)+
									" <IVA>: "+l_dbl_SumIVA.ToString(currencyFormat)+
									"<IEPS>: "+l_dbl_SumIEPS.ToString(currencyFormat)+
									" <ISH>: " + l_dbl_SumISH.ToString(currencyFormat)+
									" <OtrosTraslados>: " + l_dbl_SumImpLocales.ToString(currencyFormat) +
									" <Ret.ISR>: " + l_dbl_SumIR.ToString(currencyFormat)+
									" <Ret.IVA:> "+l_dbl_SumRI.ToString(currencyFormat)+
									" <OtrasRetenciones>: " + l_dbl_SumImpLocalesRet.ToString(currencyFormat) +
									" <Total:> "+l_dbl_SumTotal.ToString(currencyFormat);
				
				// When no key was passed (below 1), the first row is selected instead, as long as
				// the list is not empty.
				if ( lvwRecords.Items.Count > 0 && currSelectedKey<1 ) lvwRecords.Items[0].Selected = true;

				return true;
			}
			catch (Exception ex)
			{
				// Any failure, such as a bad cast or a query error, is reported in a message box
				// and turns into a false result.
				msg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (l_rst_DataReader1 != null)
				{
					if (!l_rst_DataReader1.IsClosed)
					{
						l_rst_DataReader1.Close();
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Same filters, signs and totals as InvoiceCFD, but the columns show SAT stamp data
		/// (Timbre, Cancelado SAT, folio, certificate, certification time) instead of Reportado,
		/// and no columns are hidden.
		/// </summary>
		private bool InvoiceCFDI(long currSelectedKey)
		{
			System.Data.OleDb.OleDbDataReader l_rst_DataReader1 = null;
			
			try
			{
				if (this.loading) return false;
				this.currModule = frmMain.enumModule.Facturas;						
				string str_MasFiltros="";
				
				// Same type switch as in InvoiceCFD: keys 1–3 add a Documento filter and set the
				// module, while key 0 adds none.
				if (this.tsCmbInvoiceType.SelectedItem!=null)
				{
					switch (Convert.ToInt64(((geAppCFD.cFieldValue)this.tsCmbInvoiceType.SelectedItem).key))
					{
						case 0:
							lblModule.Text = "Comprobantes";
							break;
						case 1:
							this.currModule = frmMain.enumModule.Facturas;
							lblModule.Text = "Comprobantes [Facturas]";
							str_MasFiltros=str_MasFiltros+" AND Comprobante.Documento=1";
							break;
						case 2:
							this.currModule = frmMain.enumModule.NotaCredito;
							lblModule.Text = "Comprobantes [Notas de crédito]";
							str_MasFiltros=str_MasFiltros+" AND Comprobante.Documento=2";
							break;
						case 3:
							this.currModule = frmMain.enumModule.Recibos;
							lblModule.Text = "Comprobantes [Recibos]";
							str_MasFiltros = str_MasFiltros + " AND Comprobante.Documento=3";
							break;
					}
				}
				
				if (this.tsCmbDivisa.SelectedItem!=null) 
				{
					str_MasFiltros = str_MasFiltros + " AND Comprobante.IDivisa=" + ((geAppCFD.cFieldValue)this.tsCmbDivisa.SelectedItem).key.ToString();
				}

				int l_int_Month = ((this.tsCmbMonth.SelectedIndex)+1);
				string l_str_Year = this.tsCmbYear.Text;
				int l_int_Year;
				int.TryParse(l_str_Year, out l_int_Year);
				
				if (l_int_Month<13) str_MasFiltros=str_MasFiltros+" AND Month(Comprobante.FechaHora)="+l_int_Month.ToString()+" ";
				str_MasFiltros=str_MasFiltros+" AND Year(Comprobante.FechaHora)="+l_int_Year.ToString();
				
				if (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key) != -1)
					str_MasFiltros = str_MasFiltros + " AND Comprobante.Status=" + ((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key.ToString();
				
				onModuleClick();
			
				lvwRecords.Items.Clear();
				lvwRecords.Columns.Clear();
				// There are 22 columns here; the SubItems added in the loop must follow this
				// order.
				lvwRecords.Columns.Add("Documento",70,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Folio",			90,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Fecha",			80,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Cliente",		240,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Subtotal",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Descuentos",	80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("IVA",			80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("IEPS",			80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("ISH",			80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("OtrosTralados",	80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Ret ISR",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Ret IVA",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("OtrasRetenciones", 80,	System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Total",			80, System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Status",		60,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("SelloEmisor",	85,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Timbre",		65,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Cancelado SAT", 90,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Folio Fiscal",	240,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Certificado SAT", 140, System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("FechaHora Certificación", 130, System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Notas",			250,System.Windows.Forms.HorizontalAlignment.Left);
				
				System.Data.OleDb.OleDbCommand l_cmd_Comando1 = connection.CreateCommand();
				l_cmd_Comando1.CommandType = System.Data.CommandType.Text;
				// A status key of 0 resets and locks the type combo; this happens before the type
				// switch reads its selection.
				if (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbStatus.SelectedItem).key) == 0)
				{
					tsCmbTipo.SelectedIndex = 0;
					tsCmbTipo.Enabled = false;
				}
				else
					tsCmbTipo.Enabled = true;

				string str_comando = "";
				switch (Convert.ToInt32(((geAppCFD.cFieldValue)this.tsCmbTipo.SelectedItem).key))
				{
					case 0:
						str_comando = "(iif(isnull(ut_CFD.uf_Tipo),2,ut_CFD.uf_Tipo)=2 OR iif(isnull(ut_CFD.uf_Tipo),3,ut_CFD.uf_Tipo)=3)";
						break;
					case 2:
						str_comando = "iif(isnull(ut_CFD.uf_Tipo),2,ut_CFD.uf_Tipo)=2 ";
						break;
					case 3:
						str_comando = "iif(isnull(ut_CFD.uf_Tipo),3,ut_CFD.uf_Tipo)=3 ";
						break;
				}
				// Reader indexes: 0–11 as in InvoiceCFD, 12 CFD, 13 Timbre, 14 Notas, 15
				// DescStatus, 16 Documento, 17 Serie, 18 uf_CanceladoSAT, 19 uf_FolioSAT, 20
				// uf_noCertificadoSAT, 21 uf_FechaHoraCerSAT, 22 local transfers, 23 local
				// withholdings; Timbre is 'SI' only when a CFD row exists and uf_FolioSAT is
				// neither null nor empty.
				l_cmd_Comando1.CommandText = "SELECT Comprobante.Sys_PK,"+
					"Comprobante.Folio,"+
					"Comprobante.FechaHora,"+
					"Cliente.NombreFiscal,"+
					"Comprobante.Subtotal,"+
					"Comprobante.Descuentos,"+
					"Comprobante.Impuesto1,"+
					"Comprobante.IEPS,"+
					"Comprobante.ISH,"+
					"Comprobante.RetencionISR,"+
					"Comprobante.RetencionIVA,"+
					"(Comprobante.Subtotal" +
					"-Comprobante.Descuentos" +
					"+Comprobante.Impuesto1" +
					"+Comprobante.Impuesto2" +
					"+Comprobante.IEPS"+
					"+Comprobante.ISH"+
					"-Comprobante.RetencionISR"+
					"-Comprobante.RetencionIVA) AS Total, "+
					"iif(isnull(ut_CFD.Sys_PK),'NO','SI') AS CFD, "+
					"iif(isnull(ut_CFD.Sys_PK),'NO',iif(iif(isnull(uf_FolioSAT),'',uf_FolioSAT)='','NO','SI')) AS Timbre,"+
					"Comprobante.Notas,"+
					"cStatus.Const AS DescStatus,"+
					"Comprobante.Documento,"+
					"BlockDocumentos.Serie," +
					"iif(ut_CFD.uf_CanceladoSAT=1,'SI','NO') AS uf_CanceladoSAT," +
					"ut_CFD.uf_FolioSAT," +
					"ut_CFD.uf_noCertificadoSAT," +
					"ut_CFD.uf_FechaHoraCerSAT," +
					"qrySumOtrosImpuestosLocales.ImpLocalTraslados," +
					"qrySumOtrosImpuestosLocales.ImpLocalRetenciones " +
					"FROM ((((Comprobante INNER JOIN Cliente ON Comprobante.Cliente=Cliente.Sys_PK) INNER JOIN cStatus ON Comprobante.Status=cStatus.ID) "+
					"INNER JOIN BlockDocumentos ON Comprobante.Block=BlockDocumentos.Sys_PK) "+
					"LEFT JOIN ut_CFD ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) " +
					"LEFT JOIN qrySumOtrosImpuestosLocales ON Comprobante.Sys_PK=qrySumOtrosImpuestosLocales.FK_Comprobante " +
					"WHERE " + str_comando +
					str_MasFiltros+
					" ORDER BY Comprobante.Documento,Comprobante.Folio,Comprobante.FechaHora";
				
				// Unlike InvoiceCFD, ut_CFD is joined without ut_CFDBitacora.
				l_rst_DataReader1 = l_cmd_Comando1.ExecuteReader();
				
				if (l_rst_DataReader1 == null)
				{
					msg("Error al consultar base de datos.", System.Windows.Forms.MessageBoxIcon.Exclamation);
					return false;
				}
				
				double l_dbl_SumSubt = 0;
				double l_dbl_SumDesc= 0;
				double l_dbl_SumIVA = 0;
				double l_dbl_SumIEPS= 0;
				double l_dbl_SumISH= 0;
				double l_dbl_SumIR= 0;
				double l_dbl_SumRI= 0;
				double l_dbl_SumTotal = 0;
				double l_dbl_SumImpLocales = 0;
				double l_dbl_SumImpLocalesRet = 0;
				double SumImpLocales = 0;
				double SumImpLocalesRetenciones = 0;
				string strDocumnetEspanish = "";
				int int_documentSing = 1;
				
				while (l_rst_DataReader1.Read())
				{
					// Obtenemos los signos
					switch (Convert.ToInt64(l_rst_DataReader1.GetValue(16)))
					{
						// Same sign rule as InvoiceCFD: only credit notes (type 2) are negated.
						case 1: //Factura
							int_documentSing = 1;
							strDocumnetEspanish = "Factura";
							break;
						case 2: //Nota de Crédito
							int_documentSing = -1;
							strDocumnetEspanish = "Nota Crédito";
							break;
						case 3: //Recibo
							int_documentSing = 1;
							strDocumnetEspanish = "Recibo";
							break;
						default:
							int_documentSing = 1;
							strDocumnetEspanish="";
							break;
					}

					System.Windows.Forms.ListViewItem item = lvwRecords.Items.Add(strDocumnetEspanish);
					item.Tag = l_rst_DataReader1.GetValue(0);
					// Serie+Folio
					item.SubItems.Add(l_rst_DataReader1.GetValue(17).ToString() + Convert.ToInt64(l_rst_DataReader1.GetValue(1)).ToString(folioFormat));
					// Fecha
					item.SubItems.Add(Convert.ToDateTime(l_rst_DataReader1.GetValue(2)).ToString(dateFormat));
					// Cliente
					item.SubItems.Add(l_rst_DataReader1.GetValue(3).ToString());
					
					// Amounts are signed the same way as in InvoiceCFD before they are shown and
					// summed.
					double l_dbl_Subt = Convert.ToDouble(l_rst_DataReader1.GetValue(4))*int_documentSing;
					double l_dbl_Desc = Convert.ToDouble(l_rst_DataReader1.GetValue(5))*int_documentSing;
					double l_dbl_IVA = Convert.ToDouble(l_rst_DataReader1.GetValue(6))*int_documentSing;
					double l_dbl_IEPS = Convert.ToDouble(l_rst_DataReader1.GetValue(7))*int_documentSing;
					double l_dbl_ISH = Convert.ToDouble(l_rst_DataReader1.GetValue(8))*int_documentSing;
					double l_dbl_IR = Convert.ToDouble(l_rst_DataReader1.GetValue(9))*int_documentSing;
					double l_dbl_RI = Convert.ToDouble(l_rst_DataReader1.GetValue(10))*int_documentSing;
					double l_dbl_total = Convert.ToDouble(l_rst_DataReader1.GetValue(11))*int_documentSing;

					//Suma impuestos locales traslados y retenciones
					if (l_rst_DataReader1.GetValue(22) != null && !Convert.IsDBNull(l_rst_DataReader1.GetValue(22)))
						SumImpLocales = Convert.ToDouble(l_rst_DataReader1.GetValue(22)) * int_documentSing;
					else
						SumImpLocales = 0;


					// Local taxes sit at indexes 22 and 23 here, not 18 and 19, because the SAT
					// columns come before them in this SELECT; DBNull counts as 0.
					if (l_rst_DataReader1.GetValue(23) != null && !Convert.IsDBNull(l_rst_DataReader1.GetValue(23)))
						SumImpLocalesRetenciones = Convert.ToDouble(l_rst_DataReader1.GetValue(23)) * int_documentSing;
					else
						SumImpLocalesRetenciones = 0;

					// Same adjustment as InvoiceCFD: the signed SQL total plus local transfers
					// minus local withholdings.
					l_dbl_total = l_dbl_total + SumImpLocales - SumImpLocalesRetenciones;

					item.SubItems.Add(l_dbl_Subt.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_Desc.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IVA.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IEPS.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_ISH.ToString(currencyFormat));
					item.SubItems.Add(SumImpLocales.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_IR.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_RI.ToString(currencyFormat));
					item.SubItems.Add(SumImpLocalesRetenciones.ToString(currencyFormat));
					item.SubItems.Add(l_dbl_total.ToString(currencyFormat));
					item.SubItems.Add(l_rst_DataReader1.GetValue(15).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(12).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(13).ToString());
					// Indexes 18–20 fill Cancelado SAT, Folio Fiscal and Certificado SAT in column
					// order.
					item.SubItems.Add(l_rst_DataReader1.GetValue(18).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(19).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(20).ToString());
					// A missing certification time still adds an empty SubItem, so Notas stays in
					// the last column instead of moving left.
					if (!Convert.IsDBNull(l_rst_DataReader1.GetValue(21))) 
					{
						item.SubItems.Add(Convert.ToDateTime(l_rst_DataReader1.GetValue(21)).ToString("dd/MM/yyyy HH:mm:ss"));
					}
					else
					{
						item.SubItems.Add("");
					}
					// Notas is added last to match the final column.
					item.SubItems.Add(l_rst_DataReader1.GetValue(14).ToString());
					
					l_dbl_SumSubt = l_dbl_SumSubt + l_dbl_Subt;
					l_dbl_SumDesc = l_dbl_SumDesc + l_dbl_Desc;
					l_dbl_SumIVA = l_dbl_SumIVA + l_dbl_IVA;
					l_dbl_SumIEPS = l_dbl_SumIEPS + l_dbl_IEPS;
					l_dbl_SumISH = l_dbl_SumISH + l_dbl_ISH;
					l_dbl_SumIR = l_dbl_SumIR + l_dbl_IR;
					l_dbl_SumRI = l_dbl_SumRI + l_dbl_RI;
					l_dbl_SumTotal = l_dbl_SumTotal + l_dbl_total;

					l_dbl_SumImpLocales = l_dbl_SumImpLocales + SumImpLocales;
					l_dbl_SumImpLocalesRet = l_dbl_SumImpLocalesRet + SumImpLocalesRetenciones;

					if ( Convert.ToInt64(item.Tag) == currSelectedKey )
					{
						item.Selected = true;
					}
				}
				
				// On success the reader is released before the summary is built.
				l_rst_DataReader1.Close();
				l_rst_DataReader1.Dispose();
				l_rst_DataReader1 = null;
				lblSumInvoice.Text = "<Subt>: "+l_dbl_SumSubt.ToString(currencyFormat)+
						" <Desc>: "+l_dbl_SumDesc.ToString(currencyFormat)+
						" <IVA>: "+l_dbl_SumIVA.ToString(currencyFormat)+
						"<IEPS>: "+l_dbl_SumIEPS.ToString(currencyFormat)+
						" <ISH>: " + l_dbl_SumISH.ToString(currencyFormat) +
						" <OtrosTraslados>: " + l_dbl_SumImpLocales.ToString(currencyFormat) +
						" <Ret.ISR>: " + l_dbl_SumIR.ToString(currencyFormat) +
						" <Ret.IVA:> "+l_dbl_SumRI.ToString(currencyFormat)+
						" <OtrasRetenciones>: " + l_dbl_SumImpLocalesRet.ToString(currencyFormat) +
						" <Total:> "+l_dbl_SumTotal.ToString(currencyFormat);

				// Selects the first row when no key was passed and the list has rows.
				if ( lvwRecords.Items.Count > 0 && currSelectedKey<1 ) lvwRecords.Items[0].Selected = true;
				
				return true;
			}
			catch (Exception ex)
			{
				// Reports the exception, closes the reader if it is still open, and returns false.
				msg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
				if (l_rst_DataReader1 != null)
				{
					if (!l_rst_DataReader1.IsClosed)
					{
						l_rst_DataReader1.Close();
					}
				}
				return false;
			}
		}
	
		/// <summary>
		/// Passes key 0 and the current module to the two-argument add.
		/// </summary>
		private bool add()
		{
			
			return add(0, currModule);
		}
		
		private bool showLVW_Product()
		{
			// Calls the keyed loader with key 0, which ends up selecting the first product row.
			return showLVW_Product(0);
		}

		/// <summary>
		/// Lists every product, sorted by description, with no filters; returns false while
		/// loading, after a failed query, or on an exception.
		/// </summary>
		private bool showLVW_Product(long currSelectedKey)
		{
			System.Data.OleDb.OleDbDataReader l_rst_DataReader1 = null;
			
			try
			{
				if (this.loading) return false;
		
				// Switches the module before onModuleClick runs, as the document loaders do.
				this.currModule = frmMain.enumModule.Productos;
				lblModule.Text = "Conceptos";
				onModuleClick();

                lvwRecords.Items.Clear();
				lvwRecords.Columns.Clear();
				lvwRecords.Columns.Add("Código",		90,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Descripción",	250,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Unidad",		80,System.Windows.Forms.HorizontalAlignment.Left);
				lvwRecords.Columns.Add("Precio",		80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("%IVA",			80,System.Windows.Forms.HorizontalAlignment.Right);
				lvwRecords.Columns.Add("Precio+IVA",	80,System.Windows.Forms.HorizontalAlignment.Right);
				// The six fixed columns take 660 pixels in total, so Notas gets the remaining
				// width with a floor of 250; a 1000-pixel list gives 340, and an 800-pixel list
				// gives 250.
				lvwRecords.Columns.Add("Notas",			lvwRecords.Width-660>250?lvwRecords.Width-660:250,System.Windows.Forms.HorizontalAlignment.Left);
				
				System.Data.OleDb.OleDbCommand l_cmd_Comando1 = connection.CreateCommand();
				l_cmd_Comando1.CommandType = System.Data.CommandType.Text;
				// PrecioIVA treats Impuesto1 as a percentage: Precio 100 with Impuesto1 16 gives
				// 100*(1+0.16) = 116.
				l_cmd_Comando1.CommandText = "SELECT " +
									"Sys_PK,Codigo,Descripcion,Unidad,Precio,Impuesto1 AS IVA,(Precio*(1+(Impuesto1/100))) AS PrecioIVA,Notas " +
									"FROM Producto " +
									"ORDER BY Descripcion";
									
				l_rst_DataReader1 = l_cmd_Comando1.ExecuteReader();
				
				if (l_rst_DataReader1 == null)
				{
					msg("Error al consultar base de datos.", System.Windows.Forms.MessageBoxIcon.Exclamation);
					return false;
				}
				
				while (l_rst_DataReader1.Read())
				{
					System.Windows.Forms.ListViewItem item = lvwRecords.Items.Add(l_rst_DataReader1.GetValue(1).ToString());
					item.Tag = l_rst_DataReader1.GetValue(0);
					item.SubItems.Add(l_rst_DataReader1.GetValue(2).ToString());
					item.SubItems.Add(l_rst_DataReader1.GetValue(3).ToString());
					item.SubItems.Add(Convert.ToDouble(l_rst_DataReader1.GetValue(4)).ToString(currencyFormat));
					// The "#.00" format drops the leading zero, so a rate of 16 shows as 16.00 and
					// a rate of 0 shows as .00.
					item.SubItems.Add(Convert.ToDouble(l_rst_DataReader1.GetValue(5)).ToString("#.00"));
					item.SubItems.Add(Convert.ToDouble(l_rst_DataReader1.GetValue(6)).ToString(currencyFormat));
					item.SubItems.Add(l_rst_DataReader1.GetValue(7).ToString());

					// Tag holds the product Sys_PK, used to reselect the row passed in by the
					// caller.
					if ( Convert.ToInt64(item.Tag) == currSelectedKey )
					{
						item.Selected = true;
					}
				}
				
				l_rst_DataReader1.Close();
				l_rst_DataReader1.Dispose();
				l_rst_DataReader1 = null;
				
				// Without a key (below 1), the first product row is selected.
				if ( lvwRecords.Items.Count > 0  && currSelectedKey<1 ) lvwRecords.Items[0].Selected = true;
				return true;
			}
			catch (Exception ex)
			{
				// Shows the error and closes an open reader before returning false.
				msg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
				
				if (l_rst_DataReader1 != null)
				{
					if (!l_rst_DataReader1.IsClosed)
					{
						l_rst_DataReader1.Close();
					}
				}
				return false;
			}
		}
		
		private void tsClientes_Click(object sender, System.EventArgs e)
		{
			showLVW_Customer();
		}
		
		private void tsComprobantes_Click(object sender, System.EventArgs e)
		{
			showLVW_Invoice();
		}
		
		private void tsConceptos_Click(object sender, System.EventArgs e)
		{
			showLVW_Product();
		}
		
		private void tsPlantillas_Click(object sender, System.EventArgs e)
		{
			showLVW_Template();
		}
		
		private void tsAdd_Click(object sender, System.EventArgs e)
		{
		    // Adding is a no-op in the three document modules (Facturas, NotaCredito, Recibos);
		    // only the other modules reach add().
		    if (currModule == frmMain.enumModule.Facturas || currModule == frmMain.enumModule.NotaCredito || currModule == frmMain.enumModule.Recibos) { }
			else add();
		}
		
		private void tsEdit_Click(object sender, System.EventArgs e)
		{
			edit();
		}
		
		private void tsDel_Click(object sender, System.EventArgs e)
		{
			delete();
		}
		
		private void tsUpdate_Click(object sender, System.EventArgs e)
		{
			update();
		}
		
		private void mnuExportCFD_Click(object sender, System.EventArgs e)
		{
			CFDFunct.exportarCFD();
		}
		
		private void lvwRecords_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			onRecordsSelectedIndexChage();
		}
		
		private void tsCmbInvoiceType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			showLVW_Invoice();
		}
		
		private void mnuConfigCFD_Click(object sender, System.EventArgs e)
		{
			showCFDConfig();
		}
		
		private void tsCreateCFD_Click(object sender, System.EventArgs e)
		{
			// Only a key above 0 goes on to createCFD, and the list is reloaded with that key
			// selected only when createCFD returns true.
			long l_lng_CurrSelectedKey = selectedRecordKey(true);
			if (l_lng_CurrSelectedKey>0)
			{
				if (createCFD(l_lng_CurrSelectedKey,true)==true)
				{
					showLVW_Invoice(l_lng_CurrSelectedKey);
				}
			}
		}
		
		private void mnuConfigCBB_Click(object sender, System.EventArgs e)
		{
			showCBBConfig();
		}
		
		private void mnuDataBase_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each click opens a new, non-modal database window that shares this form's
				// connection; errors are shown in a message box.
				frmDataBase l_frm_DB = new frmDataBase();
				l_frm_DB.connection = connection;
				l_frm_DB.Show();
			}
			catch (Exception ex)
			{
				msg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}
		
		private void mnuMainWiz_Click(object sender, System.EventArgs e)
		{
			showWizardMainConfig();
		}
		
		private void tsSendMail_Click(object sender, System.EventArgs e)
		{
			sendeMail();
		}
		
		private void mnuReportCFD_Click(object sender, System.EventArgs e)
		{
			CFDFunct.GenerarInformeMensual(0, 0, false);
		}
		
		private void mnuShowReports_Click(object sender, System.EventArgs e)
		{
			CFDFunct.VerInformesMensuales(true, true);
		}
		
		/// <summary>
		/// Month, year and status changes all reload the document list with the new filters.
		/// </summary>
		private void tsCmbMonth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			showLVW_Invoice();
		}
		
		private void tsCmbYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			showLVW_Invoice();
		}
		
		private void tsCmbStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			showLVW_Invoice();
		}
	}
}
