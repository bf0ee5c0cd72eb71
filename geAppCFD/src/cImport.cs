/*
 * Imports clients and products from tab-delimited text files into the database reached through the
 * connection property, which must be open before either import is called. Each import skips the
 * first line as a header, then handles every later line in its own transaction: it rejects codes
 * that already exist, fills one reused record object, saves it, and commits on success or rolls
 * back on any failure. Per-line failures are collected into a text log with their line numbers and
 * shown in a dlgResult window when showLog is true. Errors that stop the whole import, such as an
 * unreadable file, go to lastError instead.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using EDAS.eMSAccess;
using EDOInvoice;

namespace geAppCFD
{
	public class cImport
	{
		private String ver = "2014";

		private OleDbConnection mconnection;
		private String mlastError = "";
		public String lastError
		{
			get { return mlastError ; }
			set { mlastError = value ; }
		}
		public OleDbConnection connection
		{
			get { return mconnection; }
			set { mconnection = value; }
		}

		private frmProgress frmPB = new frmProgress();

		/// <summary>
		/// Columns 0 to 8 fill the client, 9 to 14 the address, 15 is a city code and 16 the client
		/// notes. The address is saved first because the client stores its primary key in
		/// Domicilio1, and both saves share one transaction, so a failed client save also undoes
		/// the address.
		/// </summary>
		public void importClient(String txtFilePath, bool boShowProgress, bool showLog)
		{
			lastError = "";
			StreamReader data = null;
			char delimiter = '\t';  //TAB
			String errors = "";
			try
			{
				Cliente cliente = new Cliente();
				cliente.connection = connection;
				Domicilio domicilio = new Domicilio();
				domicilio.connection = connection;
				OleDbTransaction trans = null;
				Int64 pkCiudad = 0;

				data = new StreamReader(txtFilePath);
				String sLine;
				String[] columns;

				int nlines = 0;
				int nregs = 0;

				if (boShowProgress)
				{
					showProgress("Importando clientes", "Iniciando");
					frmPB.setAutoClear(true);
				}
				while ((data.EndOfStream == false))
				{
					try
					{
						nlines++;
						sLine = data.ReadLine();
						if (nlines > 1)
						{
							columns = null;
							columns = sLine.Split(delimiter);
							trans = connection.BeginTransaction();
							cliente.addNew();
							cliente.transaction = trans;

							cliente.Codigo = getColValue(columns, 0);

							if (boShowProgress) frmPB.next("Importando cliente: " + cliente.Codigo);

							// The duplicate check runs inside the line's transaction, so rows
							// committed earlier in the same file count as existing; a repeated
							// code later in the file is logged and rolled back.
							if (exists("SELECT Sys_PK FROM Cliente WHERE Codigo=?", trans, cliente.Codigo) == false)
							{
								cliente.NombreFiscal = getColValue(columns, 1);
								cliente.NombreComercial = getColValue(columns, 2);
								cliente.RFC = getColValue(columns, 3);
								cliente.Curp = getColValue(columns, 4);
								cliente.Contacto = getColValue(columns, 5);
								cliente.eMail = getColValue(columns, 6);
								cliente.Telefono = getColValue(columns, 7);
								cliente.Fax = getColValue(columns, 8);

								domicilio.addNew();
								domicilio.transaction = trans;
								domicilio.DirCalle = getColValue(columns, 9);
								domicilio.DirNoExt = getColValue(columns, 10);
								domicilio.DirNoInt = getColValue(columns, 11);
								domicilio.Colonia = getColValue(columns, 12);
								domicilio.CPostal = getColValue(columns, 13);
								domicilio.Notas = getColValue(columns, 14);

								pkCiudad = getCiudadPK(getColValue(columns, 15), trans);
								// getCiudadPK returns 0 when the city code is unknown or null, and
								// that rejects the whole line before anything is saved.
								if (pkCiudad > 0)
								{
									domicilio.ICiudad = pkCiudad;

									if (domicilio.update())
									{
										cliente.Domicilio1 = domicilio.sys_PK;
										cliente.Notas = getColValue(columns, 16);
										if (cliente.update())
										{
											trans.Commit();

											nregs++;
										}
										else
										{
											errors += "\r\nError en línea:" + nlines.ToString() + ". Error al guardar cliente. " + cliente.lastError;
											trans.Rollback();
										}
									}
									else
									{
										errors += "\r\nError en línea:" + nlines.ToString() + ". Error al guardar domicilio. " + domicilio.lastError;
										trans.Rollback();
									}
								}
								else
								{
									errors += "\r\nError en línea:" + nlines.ToString() + ". Error al obtener ciudad.";
									trans.Rollback();
								}

							}
							else
							{
								errors += "\r\nError en línea:" + nlines.ToString() + ". Ya existe un cliente con código: " + cliente.Codigo;
								trans.Rollback();
							}
						}
								// Clearing trans after each line keeps the catch below from
								// rolling back a transaction that has already been committed or
								// rolled back.
								trans = null;
					}
					catch (Exception x)
					{
						// A failure on one line is logged and the loop goes on to the next line,
						// so one bad row never stops the rest of the file.
						errors += "\r\nError en línea:" + nlines + ". " + x.Message;
						if (trans != null)
						{
						   trans.Rollback();
						   trans = null;
						}
					}
				}
				
				data.Close();

				if (boShowProgress) closeProgress();

				if (showLog)
				{
					if (errors == "")
					{
						errors = "NINGUNO";
					}
					errors = "Registros importados correctamente: " + nregs.ToString() + "\r\nErrores:\r\n" + errors;
					dlgResult obj = new dlgResult();
					obj.setData(errors);
					obj.ShowDialog();
					obj = null;
					// lastError is cleared only after the log is shown; per-line failures never
					// reach lastError when showLog is false.
					lastError = "";
				}
			}
			catch (Exception x)
			{
				lastError = x.Message;
				if (data != null)
				{
					data.Close();
				}
			}
		}

		/// <summary>
		/// Columns are 0 code, 1 description, 2 unit, 3 price, 4 VAT percent, 5 notes and 6 to 8
		/// the CA1 to CA3 fields. Impuesto2 is always set to 0 and Uf_Complemento to false,
		/// whatever the file holds.
		/// </summary>
		public void importConcept(String txtFilePath, bool boShowProgress, bool showLog)
		{
			lastError = "";
			StreamReader data = null;
			char delimiter = '\t';  //TAB
			String errors = "";
			try
			{
				Producto product = new Producto();
				product.connection = connection;
				OleDbTransaction trans = null;
				
				data = new StreamReader(txtFilePath);
				String sLine;
				String[] columns;

				int nlines = 0;
				int nregs = 0;

				if (boShowProgress)
				{
					showProgress("Importando productos", "Iniciando");
					frmPB.setAutoClear(true);
				}
				while ((data.EndOfStream == false))
				{
					try
					{
						nlines++;
						sLine = data.ReadLine();
						if (nlines > 1)
						{
							columns = null;
							columns = sLine.Split(delimiter);
							trans = connection.BeginTransaction();
							product.addNew();
							product.transaction = trans;

							product.Codigo = getColValue(columns, 0);

							if (boShowProgress) frmPB.next("Importando producto: " + product.Codigo);

							if (exists("SELECT Sys_PK FROM Producto WHERE Codigo=?", trans, product.Codigo) == false)
							{
								product.Descripcion = getColValue(columns, 1);
								product.Unidad = getColValue(columns, 2);
								double precio;
								precio = getColValueDbl(columns, 3);
								// getColValueDbl returns -1.0 for text it cannot convert, so the
								// test rejects both unreadable and negative prices; for example
								// "abc" and "-5" are both logged, while "0" is accepted.
								if ( precio >= 0)
								{
									product.Precio = precio;
									double impiva;
									impiva = getColValueDbl(columns, 4);
									if (impiva >= 0)
									{
										product.Impuesto1 = impiva;
										product.Impuesto2 = 0.00;
										product.Notas = getColValue(columns, 5);
										product.CA1 = getColValue(columns, 6);
										product.CA2 = getColValue(columns, 7);
										product.CA3 = getColValue(columns, 8);
										product.Uf_Complemento = false;

										if (product.update())
										{
											trans.Commit();

											nregs++;
										}
										else
										{
											errors += "\r\nError en línea:" + nlines.ToString() + ". Error al guardar producto. " + product.lastError;
											trans.Rollback();
										}
									}
									else
									{
										errors += "\r\nError en línea:" + nlines.ToString() + ". Valor incorrento en porcentaje de IVA del producto con código: " + product.Codigo;
										trans.Rollback();
									}
								}
								else
								{
									errors += "\r\nError en línea:" + nlines.ToString() + ". Valor incorrento en precio del producto con código: " + product.Codigo;
									trans.Rollback();
								}
							}
							else
							{
								errors += "\r\nError en línea:" + nlines.ToString() + ". Ya existe un producto con código: " + product.Codigo;
								trans.Rollback();
							}
						}
									trans = null;
					}
					catch (Exception x)
					{
						errors += "\r\nError en línea:" + nlines + ". " + x.Message;
						if (trans != null)
						{
						   trans.Rollback();
						   trans = null;
						}
					}
				}
				
				data.Close();

				if (boShowProgress) closeProgress();

				if (showLog)
				{
					if (errors == "")
					{
						errors = "NINGUNO";
					}
					errors = "Registros importados correctamente: " + nregs.ToString() + "\r\nErrores:\r\n" + errors;
					dlgResult obj = new dlgResult();
					obj.setData(errors);
					obj.ShowDialog();
					obj = null;
					lastError = "";
				}
			}
			catch (Exception x)
			{
				lastError = x.Message;
				if (data != null)
				{
					data.Close();
				}
			}
		}

		/// <summary>
		/// The code is trimmed before matching, so " 001 " finds city "001". Query errors are
		/// stored in lastError and rethrown, so the caller's per-line catch logs them and rolls
		/// back the line.
		/// </summary>
		private Int64 getCiudadPK(String codigo, OleDbTransaction trans)
		{
			try
			{
				OleDbCommand cmd = connection.CreateCommand();
				if (trans != null) cmd.Transaction = trans;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = "SELECT Sys_PK FROM Ciudad WHERE Codigo=?";
				cmd.Parameters.AddWithValue("@Codigo", codigo.Trim());
				Object obj = cmd.ExecuteScalar();
				Int64 valor = 0;
				if (obj != null)
				{
					if (Convert.IsDBNull(obj) == false)
					{
						valor = Convert.ToInt64(obj);
					}
				}
				cmd.Dispose();
				cmd = null;
				
				return valor;
				
			}
			catch (Exception x)
			{
				lastError = x.Message;
				throw;
			}
		}

		/// <summary>
		/// Returns true when the query yields any non-null first value. On a query error it records
		/// lastError and returns false, so the row is then treated as new. A null code is sent as
		/// an empty string.
		/// </summary>
		private bool exists(String sql, OleDbTransaction trans, String codigo)
		{
			try
			{
				OleDbCommand cmd = connection.CreateCommand();
				if (trans != null) cmd.Transaction = trans;
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = sql;
				cmd.Parameters.AddWithValue("@Codigo", codigo ?? "");
				Object obj = cmd.ExecuteScalar();
				bool valor = false;
				if (obj != null)
				{
					if (Convert.IsDBNull(obj)==false)
					{
						valor = true;
					}
				}
				cmd.Dispose();
				cmd = null;
				return valor;
			}
			catch (Exception x)
			{
				lastError = x.Message;
				return false;
			}
		}

		private double getColValueDbl(String[] columns, int idx)
		{
			try
			{
				String sValue = getColValue(columns, idx);
				return Convert.ToDouble(sValue);
			}
			catch (Exception)
			{
				return -1.0;
			}
		}
		
		private String getColValue(String[] columns, int idx)
		{
			try
			{
				// An index equal to the length passes this test but fails on the next line, and
				// the catch turns that into "" as well. For example, a row with 10 cells asked for
				// index 15 or 10 gives "", so missing trailing columns read as empty.
				if (idx > columns.Length) return "" ;
				String sValue = columns[idx];
				if (sValue == null) sValue = "";
				return sValue;
			}
			catch (Exception)
			{
				return "";
			}
		}
		
		private void showProgress(String name, String title)
		{
			// Each call replaces frmPB with a new window, and closeProgress sets it to null;
			// frmPB.next is only called when boShowProgress is true, so it never runs on that null
			// field.
			frmPB = new frmProgress();
			frmPB.setFormTitle(name);
			frmPB.setProcessTitle(title);
			frmPB.Show();
		}

		private void closeProgress()
		{
			try {
				frmPB.Close();
				frmPB = null;
			}
			catch (Exception)
			{
			}
		}

		
	}
}
