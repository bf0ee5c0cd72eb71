/*
 * Creates, seals, stores, stamps and cancels CFDI 3.2 electronic invoices for sale records,
 * reporting every problem in a warning dialog and returning 0 or false. setObjects must run first:
 * it copies the connection, issuer data, processing helpers and ISH rate from a cGenCFD.
 * obtenerFacturaElectronica finds the sale's key file and password and hands them to
 * generarFacturaElectronica, which builds the invoice through generarCFD, writes and seals a temp
 * XML, and saves the row and file in one transaction through guardarCFD. It may then stamp at once
 * through timbrar and the provider client on main. generarCFD leaves the chosen certificate key in
 * pkCertificadoUsado, which the save step reads. timbrarSeleccionado stamps a stored invoice
 * later, and cancelarCFDI cancels a stamped one with the provider and marks it cancelled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Data.OleDb;

namespace CFDFunctions
{
	
	/// <summary>
	/// Every method reaches the shared helpers through fields, and nothing is set by the
	/// constructor, so a new instance can't work until setObjects has been called.
	/// </summary>
	public class cGenCFDI
	{
		#region "Propiedades y Métodos Públicos"
		
		public cGenCFDI()
		{
		}
		
		/// <summary>
		/// Copies references from an already prepared cGenCFD. pISH is a double, so its value is
		/// copied now, and a later change on gCfd is not seen until setObjects runs again.
		/// </summary>
		public void setObjects( cGenCFD gCfd )
		{			
			main = gCfd.main;
			ogCFD = gCfd;
			connection = gCfd.connection;
			infoEmisor = gCfd.infoEmisor;
			proccess = gCfd.main.proccess;
			pISH = gCfd.pISH;
		}
		
		/// <summary>
		/// Crea CFD y guarda
		/// </summary>
		/// <param name="pkventa">llave primaria registro de venta</param>
		/// <returns>llave primaria del registro</returns>
		public long obtenerFacturaElectronica( long pkventa )
		{
			// Rejects a sale whose block has no CFDI certificate record before any query, file or
			// key work starts. generarCFD runs the same check again through disponibleParaGenerar.
			bool bTemp = DocumentoAprobadoParaCFDI( pkventa );
			
			if ( !bTemp ) return 0;
			
			// The XSLT path comes from configuration. Any main.resourceMacro in the stored value
			// is replaced by main.rootResourcePath.
			string xsltfile = main.getVarStrValue(cVars.varAdicXSLT_CFDI()).Replace( main.resourceMacro, main.rootResourcePath );
			
			// The joins go from sale to block to certificate record, so one row is expected. It
			// gives the private key file and the stored password, which is still encrypted here;
			// generarFacturaElectronica decrypts it just before sealing.
			System.Data.DataTable dtb = ogCFD.openDataTable("SELECT ut_CFDInfo.uf_LLavePrivada,ut_CFDInfo.uf_Clave FROM (Comprobante INNER JOIN (BlockDocumentos INNER JOIN ut_CFDInfo ON BlockDocumentos.uf_CFDI_Info=ut_CFDInfo.Sys_PK) ON Comprobante.Block=BlockDocumentos.Sys_PK) WHERE Comprobante.Sys_PK=" + pkventa,true);
            bTemp = !ogCFD.esInvalido( dtb, "Error al acceder a información de certificado de sello digital. Es posible que el block utilizado no esté configurado para CFDI." );

            if ( !bTemp ) return 0;
            
			string privateKeyFile = ogCFD.stringValue( dtb, "uf_LLavePrivada" );
			string pwd =  ogCFD.stringValue( dtb, "uf_Clave");
			
			// Gives the new ut_CFD key only when the invoice was saved and then stamped with code
			// 1. A saved but unstamped invoice also gives 0.
			long id = generarFacturaElectronica( pkventa, xsltfile, privateKeyFile, pwd );
			
			return id;
		}
		
		/// <summary>
		/// Agrega el timbre fiscal digital a un CFDI previamente generado
		/// </summary>
		/// <param name="pkVenta">llave primaria del registro de venta correspondiente al CFDI</param>
		/// <returns>int 1=Correcto, o el código correspondiente al error</returns>
		public int timbrarSeleccionado( long pkVenta )
		{
			// Stamps an invoice that was saved earlier without a stamp. The result is timbrar's
			// code: 1 stamped and stored, 2 stamped with some later step unsaved, 0 refused or
			// failed. Every guard before the call returns 0.
			try
			{								
			    int codigoErr = 0;
			    string serieyfolio;
			                    
			    geCFD.cCFDI cfd = new geCFD.cCFDI();
			    EDOInvoice.ut_CFD ufcfd = new EDOInvoice.ut_CFD();
			    
			    
				// Sale keys below 1 can't name a sale, so the lookup is not attempted.
				if (pkVenta < 1)
				{
					Log( "clave del documento inválida." );
					return 0;
				}
			   
				ufcfd.connection = connection;
				// The ut_CFD row is found by its sale key, not by its own key.
				bool bTemp = ufcfd.load("uf_IVenta=" + pkVenta);
					
				if ( !bTemp ) 
				{
					main.showMsg( "Error al cargar registro. " + ufcfd.lastError, MessageBoxIcon.Warning );
					cfd = null;
					return 0;
				}
			     
			    // getCFDFileName gives the base path with no extension. Base plus ".xml" is the
			    // sealed copy written by guardarCFD; base plus ".cfdi.xml" is the stamped copy
			    // written by guardarXMLCFDI.
			    serieyfolio = main.getCFDFileName( pkVenta );
			    			    
			    // A non-empty uf_FolioSAT means timbrar already stored a UUID for this row, so it
			    // is refused.
			    bTemp = ( ufcfd.uf_FolioSAT != null && ufcfd.uf_FolioSAT != "" );
				if ( bTemp )
				{
					main.showMsg( "Imposible continuar. El comprobante seleccionado ya contiene el Timbre Fiscal Digital", MessageBoxIcon.Warning );
					return 0;
				}
				// Also refuses when the stamped ".cfdi.xml" file exists next to the invoice, even if
				// the database row has no folio.
				bTemp = File.Exists ( serieyfolio + ".cfdi.xml" );
				if ( bTemp )
				{
					main.showMsg( "Imposible continuar. El comprobante seleccionado ya contiene el Timbre Fiscal Digital", MessageBoxIcon.Warning );
					return 0;
				}
				// Type 3 is the value guardarCFD writes for CFDI rows; rows of any other type
				// can't be stamped.
				bTemp = ( ufcfd.uf_Tipo == 3 );
				if ( !bTemp )
				{
					main.showMsg( "Imposible crear TFD el registro seleccionado no tiene el formato CFDI", MessageBoxIcon.Warning );
					return 0;
				}
				
				serieyfolio = serieyfolio + ".xml";
				// The sealed XML is reloaded to get the RFCs and total that the provider call and
				// the QR image need.
				bTemp = cfd.loadByXMLFile( serieyfolio );
				
				if ( !bTemp )
				{
					Log( "Error al cargar objeto CFDI" + cfd.lastError );
					cfd = null;
					return 0;
				}

			    // Stamps the sealed copy kept in the invoice folder, not a temp file. The TFD
			    // stylesheet path is the fixed one from rutaXSLT_TDF.
			    codigoErr = timbrar( ufcfd.sys_PK, cfd.Emisor.rfc, cfd.Receptor.rfc, cfd.total, serieyfolio, rutaXSLT_TDF() );
			     
			    bTemp =( codigoErr == 1 );
			    if ( bTemp )
			    {
				   	main.showMsg( "Comprobante CFDI generado correctamente", MessageBoxIcon.Information );
			    }
			    
			    return codigoErr;
			}
			catch ( System.Exception )
			{	
				// Any exception, including one thrown by the loaders, ends in this one generic
				// message and 0.
				main.showMsg( "Error al intentar crear timbre", MessageBoxIcon.Warning );
				return 0;
			}
		}
		
		/// <summary>
		/// Cancela correctamente el CFDI generado, y le indica al PAC su cancelación
		/// </summary>
		/// <param name="pkventa">llave primaria del registro de venta</param>
		/// <returns>bool, si la operación resulta exitosa devolverá TRUE, caso contrario FALSE</returns>
		public bool cancelarCFDI( long pkventa )
		{
			// Runs without an outside transaction, so the reads and writes below use only the
			// connection.
			return cancelarCFDI( pkventa, null );
		}

		public bool cancelarCFDI( long pkventa, System.Data.OleDb.OleDbTransaction trans )
		{
			// The guards run in this order: valid key, the ut_CFD row loads, the row is a CFDI, it
			// has a UUID, and it is not already cancelled. Only then is the stamped XML read and
			// the provider called. True means the provider returned an acknowledgment, even if the
			// local mark failed.
			try
			{	
				bool bTemp = ( pkventa >= 1 );
				
				if ( !bTemp )
				{
					Log( "No se ha indicado la clave del comprobante" );
					return false;
				}
				
				EDOInvoice.ut_CFD m_ufcfd = new EDOInvoice.ut_CFD();
				m_ufcfd.connection = connection;
				
				// With a transaction, the loads and the acknowledgment and mark calls below all
				// receive it. The caller then commits or rolls back those changes together with
				// its own.
				if ( trans != null ) m_ufcfd.transaction = trans;
				
				bTemp = m_ufcfd.load("uf_IVenta=" + pkventa);
					
				if ( !bTemp ) 
				{ 
					Log( "Error al cargar registro ut_CFD. " + m_ufcfd.lastError );
					return false;
				}
				
				bTemp = ( m_ufcfd.uf_Tipo == 3 );
				if ( !bTemp )
				{
					Log( "No se puede cancelar el documento. El registro no es un CFDI" );
					return false;
				}
				
				bTemp = ( m_ufcfd.uf_FolioSAT != null && m_ufcfd.uf_FolioSAT != "" );
				if ( !bTemp )
				{
					main.showMsg( "Imposible continuar. El comprobante aún no contiene el Timbre Fiscal Digital (el comprobante no es válido)", MessageBoxIcon.Warning );
					return false;
				}
				// guardarCFD writes 0 in uf_CanceladoSAT; 1 marks a row that is already cancelled.
				bTemp = ( m_ufcfd.uf_CanceladoSAT != 1 );
				if ( !bTemp )
				{
					main.showMsg( "Imposible continuar. El comprobante está marcado como cancelado", MessageBoxIcon.Warning );
					return false;
				}
				
				geCFD.cCFDI cfd = new geCFD.cCFDI();
				// Reads the stamped copy written by guardarXMLCFDI. Its name is built with the
				// same transaction as the rest of the cancellation.
				String archivoxml = main.getCFDFileName( pkventa, trans ) + ".cfdi.xml";
				
				bTemp = cfd.loadByXMLFile( archivoxml );
				if ( !bTemp )
				{
					Log( "Error al cargar objeto CFDI" + cfd.lastError );
					cfd = null;
					return false;
				}
				
				String Emisor_rfc = cfd.Emisor.rfc;
				// Packs the cancellation data into one string: UUID, "$", issuer RFC, "|", row
				// GUID, "|", receiver RFC. For UUID U, issuer E, GUID G and receiver R it is
				// "U$E|G|R". The issuer RFC is also sent as its own argument.
				String DatoAdicional = m_ufcfd.uf_FolioSAT + "$" + cfd.Emisor.rfc + "|" + m_ufcfd.sys_GUID + "|" + cfd.Receptor.rfc;
				
				EDOInvoice.ut_CFDInfo cfdInfo = new EDOInvoice.ut_CFDInfo();
				cfdInfo.connection = connection;
				cfdInfo.transaction = trans;
				bTemp = cfdInfo.loadBySys_PK( m_ufcfd.uf_CFDI_Info );
				if ( !bTemp )
				{
					Log( "Error al cargar registro de información del certificado" );
					return false;
				}
				
				// The PFX and its password come from the certificate record linked to this CFDI.
				// The password is stored encrypted and is decrypted only inside the provider call.
				string ptfx = cfdInfo.uf_PFX;
				string ppass = cfdInfo.uf_Clave;

				string acknowledgment = "";
				String uuidcancelado;
        
                acknowledgment = main.PAC_edicom.cancelarCFDI( Emisor_rfc, DatoAdicional, ptfx, main.DecryptString(ppass) );

				// A null acknowledgment is turned into the empty string, so one test below decides
				// success.
				bTemp = ( acknowledgment != null );
				if ( !bTemp ) acknowledgment = "";
					
				bTemp = ( acknowledgment != "" );
				if ( bTemp ) 
				{
					uuidcancelado = m_ufcfd.uf_FolioSAT;
					
					// The acknowledgment is handed over for storage before the UUID is marked, and
					// its result is not checked.
					main.guardar_ack_cancelacion( acknowledgment, m_ufcfd.sys_PK, trans );
					
					bTemp = main.MarcarCFDIsCancelado( uuidcancelado, trans );
					
					// Even when marking fails, the method returns true, because the provider
					// already accepted the cancellation.
					if ( !bTemp )
					{
						main.showMsg( "El comprobante se canceló correctamente pero no pudo marcarse como cancelado", MessageBoxIcon.Warning );
						return true;
						
					}
					else
					{
						main.showMsg( "CFDI cancelado correctamente.", MessageBoxIcon.Information );
						return true;
					}
				}
				else
				{
					// ErrDesc holds the provider's explanation of the refused cancellation.
					main.showMsg( "Error al cancelar comprobante. " + main.PAC_edicom.ErrDesc, MessageBoxIcon.Warning );
					return false;		
				}
			}
			catch ( System.Exception er )
			{
				// Exceptions are reported with their message and turned into false, so the caller
				// sees the same result as a refused cancellation.
				Log ( "Error en método cancelarCFDI. " + er.Message );
				return false;
			}
		}
		
		
		/// <summary>
		/// Rate for the ISH local transfer. generarCFD writes it into the local-tax complement when
		/// the sale has ISH. It stays 0 until setObjects copies it.
		/// </summary>
		public double pISH = 0;
		#endregion
		
		#region "Miembros de Clase"
		
		/// <summary>
		/// Helpers copied in by setObjects; this class creates none of them.
		/// </summary>
		cMain main;
		cGenCFD ogCFD;
        System.Data.OleDb.OleDbConnection connection;
		cInfoEmisor infoEmisor;
		geCFD.cProccess proccess;
		System.Data.OleDb.OleDbCommand command;
		
		/// <summary>
		/// Certificate record key chosen by generarCFD and read by generarFacturaElectronica for
		/// guardarCFD. Both reset it to 0 first, so a failed build leaves 0 instead of an earlier
		/// sale's key.
		/// </summary>
		long pkCertificadoUsado=0;
		#endregion
		
		#region "Métodos Privados de CFD"
		
		/// <summary>
		/// Steps: build the CFDI object, write it unsealed to a temp XML, derive the original
		/// string with the XSLT, seal it with the private key, and rewrite the file with the seal.
		/// Then insert the row and copy the file in one transaction, and stamp if configuration
		/// asks for it. Every failure path deletes the temp files before returning 0.
		/// </summary>
		private long generarFacturaElectronica( long pkventa, string xsltfile, string privateKeyFileName, string pwd )
		{
			geCFD.cCFDI  cfd;
			cInfoVenta objInfoVenta;
			string xmlsellodigital, cadenaoriginal, xmldocumento;
			string xmlGenerado;
			string tempFile = "";
			string tempFileXML;
			
			long id = 0;
			string xslt_TFD = "";
			System.Data.OleDb.OleDbTransaction trans;
			
			try
			{
				bool bTemp = !ogCFD.esInvalido( pkventa, "No se ha indicado la clave de venta.", true );
				
				if ( !bTemp ) return 0;
				
                pkCertificadoUsado = 0;
                
				// tempFile is only a name root; the XML itself goes to tempFile plus ".xml". Both
				// names are deleted on every exit path.
				tempFile = proccess.getTempFileName();
				tempFileXML = tempFile + ".xml";
				
				objInfoVenta = null;
				objInfoVenta = new cInfoVenta();
				bTemp = objInfoVenta.loadInfo( connection, pkventa );
				
				if ( !bTemp )
				{
					Log( "Error al cargar comprobante. " + objInfoVenta.lastError );						
					return 0;					
				}
				
				xslt_TFD = rutaXSLT_TDF();
                
				// generarCFD also sets pkCertificadoUsado. It returns null only after it has
				// already shown its reason, so the end of this method adds just a generic message.
				cfd = generarCFD( objInfoVenta );

				bTemp = (cfd != null);
				
				if ( bTemp )
				{	
					// The first write carries the empty sello set in generarCFD. The original
					// string and the seal are both computed from this unsealed file.
					xmlGenerado = cfd.getXML( tempFileXML, true );

					bTemp = !ogCFD.esInvalido( xmlGenerado, "Error al generar xml. " + cfd.lastError, false, true );

					if ( !bTemp )
					{
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}

					// The original string comes from the unsealed file and the configured XSLT;
					// guardarCFD stores it in the row.
					cadenaoriginal = proccess.createOriginalString( tempFileXML, xsltfile );

					bTemp = !ogCFD.esInvalido( cadenaoriginal, "Error al generar cadena original. " + proccess.lastError, false, true );
					
					if ( !bTemp )
					{
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}
					
					//genera el sello digital
					xmlsellodigital = proccess.getDigitalSeal( tempFileXML, xsltfile, privateKeyFileName, main.DecryptString(pwd));

					bTemp = !ogCFD.esInvalido( xmlsellodigital, "Error al generar sello digital. " + proccess.lastError, false, true );

					if ( !bTemp )
					{
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}

					// Setting the seal and rewriting the same temp file produces the sealed
					// document that is saved and stamped.
					cfd.sello = xmlsellodigital;
					
					xmlGenerado = cfd.getXML( tempFileXML, false );

					bTemp = !ogCFD.esInvalido( xmlGenerado, "Error al insertar sello en xml", false, true );

					if ( !bTemp )
					{
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}

					// Reads the sealed file back and refuses an empty result before any
					// transaction is opened.
					xmldocumento = File.ReadAllText( tempFileXML );
					bTemp = !ogCFD.esInvalido( xmldocumento, "", false, true );
					if ( !bTemp )
					{
						Log( "Error al leer archivo xml generado." );
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}

					// The transaction covers only the row insert and the file copy inside
					// guardarCFD. Stamping happens after the commit, so a failed stamp leaves a
					// saved, unstamped CFDI that timbrarSeleccionado can finish later.
					trans = connection.BeginTransaction();

					try
					{
						id = guardarCFD( tempFileXML, cadenaoriginal, xmlsellodigital, pkventa, pkCertificadoUsado, trans );
						
						// A 0 key means guardarCFD failed, including when the target file already
						// exists, so the insert is rolled back.
						bTemp = !ogCFD.esInvalido( id, "Error al guardar registro.", true );

						if ( !bTemp )
						{
							trans.Rollback();
							ogCFD.DeleteFile( tempFile );
							ogCFD.DeleteFile( tempFileXML ); 
							return 0;
						}

						trans.Commit();
					}
					catch ( System.Exception er )
					{
						trans.Rollback();
						Log( er.Message );
						ogCFD.DeleteFile( tempFile );
						ogCFD.DeleteFile( tempFileXML ); 
						return 0;
					}

					int timbresCodeErr = 0;
					// The automatic-stamp setting is a string, and "1" turns stamping on. A
					// non-numeric value throws into the outer catch after the commit, leaving the
					// row saved.
					bTemp = Convert.ToInt32( main.getVarStrValue(cVars.varTimbresGeneracionAutomatica() )) == 1;
					if ( bTemp )
					{
						// Stamping gets the temp sealed file, which still exists because cleanup
						// runs only after this call.
						timbresCodeErr = timbrar( id, cfd.Emisor.rfc, cfd.Receptor.rfc, cfd.total, tempFileXML, xslt_TFD );
						
						// Code 1 keeps the key. Code 2 (stamped, but a later step unsaved) and
						// every other code make the method return 0.
						switch ( timbresCodeErr )
						{
							case 1:
								main.showMsg( "Comprobante CFDI generado correctamente", MessageBoxIcon.Information );
								break;
							case 2:
							    id = 0;							   
							    break;
							default:
							    id = 0;							   
							    break;					   
						}	
					}
					else
					{
						// Without stamping, the row and file are saved but 0 is returned, the same
						// value a failure gives.
						id = 0;
						main.showMsg( "Comprobante guardado correctamente. PENDIENTE TIMBRE FISCAL DIGITAL", MessageBoxIcon.Information );
					}
					
					ogCFD.DeleteFile( tempFile );
					ogCFD.DeleteFile( tempFileXML );
					trans = null;
					return id;					
				}
				
				Log( "Error. Proceso cancelado." );
				return 0;
			}
			catch ( System.Exception er )
			{ 
				Log ( "Error en método facturacionelectronica() " + er.Message ); 
				return 0; 
			}
		}

		/// <summary>
		/// Returns the block's certificate record key, or 0 when the block does not load.
		/// </summary>
		private long buscarCFDInfo_Sys_PK( long pkBlock )
		{
			EDOInvoice.BlockDocumentos blockDocumentos = new EDOInvoice.BlockDocumentos();
			
			blockDocumentos.connection = connection;
			
			long pkCFDIInfo=0;
			
			if ( blockDocumentos.loadBySys_PK( pkBlock ) )
			{
				pkCFDIInfo = blockDocumentos.uf_CFDI_Info;
			}
			blockDocumentos = null;
			return pkCFDIInfo;
		}
		
		/// <summary>
		/// Checks, in order: the document is an invoice, credit note or receipt; its status is paid
		/// or pending; its block has a CFDI certificate; and no ut_CFD row exists yet for the sale.
		/// showLog controls the dialogs of the first, second and fourth checks only.
		/// DocumentoAprobadoParaCFDI always reports its own failure.
		/// </summary>
		private bool disponibleParaGenerar( cInfoVenta infoVenta, bool showLog )
		{
			string lblError = "Documento inválido.";
			
			bool bTemp = infoVenta.Comprobante.Documento == (int)cVars.eTipoVenta.eFactura || infoVenta.Comprobante.Documento == (int)cVars.eTipoVenta.eNotaCredito || infoVenta.Comprobante.Documento == (int)cVars.eTipoVenta.eRecibo;
			if ( !bTemp )
			{
				if ( showLog ) main.showMsg( lblError + " El documento debe ser factura, nota de crédito o recibo.", MessageBoxIcon.Warning );
				return false;				
			}
			
			bTemp = infoVenta.Comprobante.Status == (int)cVars.eEstatus.ePagado || infoVenta.Comprobante.Status == (int)cVars.eEstatus.ePendiente;
			if ( !bTemp )
			{
				if ( showLog ) main.showMsg( lblError + " El estatus del documento debe ser pagado o pendiente.", MessageBoxIcon.Warning );
				return false;			
			}
						
			bTemp = DocumentoAprobadoParaCFDI( infoVenta.Comprobante.sys_PK );
			if ( !bTemp ) return false;
				
			EDOInvoice.ut_CFD ufcfd = new EDOInvoice.ut_CFD();
			ufcfd.connection = connection;
			
			// A successful load means a CFD already exists for this sale, which makes the sale
			// unavailable for a new one.
			bTemp = !ufcfd.load("uf_IVenta=" + infoVenta.Comprobante.sys_PK);
			
			if ( !bTemp ) 
			{
				if ( showLog ) main.showMsg( lblError + " Elemento duplicado, ya existe un CFD para este documento.", MessageBoxIcon.Warning );
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// True only when the sale's block points at a certificate record key above 0. A missing
		/// row, DBNull, 0, or a value that can't be converted to Int64 all log the same message and
		/// give false.
		/// </summary>
		private bool DocumentoAprobadoParaCFDI( long pkVenta )
		{
			string msgTemp = "El folio usado no pertenece a un block de documentos para generación de CFDI.";
			
			try
			{	
				object objTemp = main.valorCampo( "SELECT BlockDocumentos.uf_CFDI_Info FROM BlockDocumentos INNER JOIN Comprobante ON BlockDocumentos.Sys_PK=Comprobante.Block WHERE Comprobante.Sys_PK=" + pkVenta, "uf_CFDI_Info");
				
				bool bFlag = ( objTemp == null || Convert.IsDBNull( objTemp ) );
				
				if ( bFlag )
				{
					Log( msgTemp );
					return false;
				}
				
				bFlag = Convert.ToInt64(objTemp) > 0;
				
				if ( bFlag )
				{
					return true;
				}
				else
				{
					Log( msgTemp );
					return false;
				}
			}
			catch( System.Exception )
			{
				Log( msgTemp );
				return false;
			}
		}
		
		private geCFD.cCFDI generarCFD( cInfoVenta infoVenta )
		{
			// Fills a CFDI 3.2 object from the sale: header, issuer, receiver, concepts, federal
			// taxes and, when needed, the local-tax complement. Any missing or invalid data is
			// reported and null is returned.
			geCFD.cCFDI cfd = null;
			System.Data.DataTable dtb = null;
			geCFD.cTraslado traslado = null;
			geCFD.cRetencion retencion = null;
			// Reset here so a null return never leaves the certificate of an earlier sale in
			// place.
			this.pkCertificadoUsado		= 0;
			
			long pkCFDInfo;
			System.DateTime fecha;
			string serie;
			string numeroDelCertificado, certificado;
			EDOInvoice.BlockDocumentos blockDocumentos;
			bool bTemp;
			cOtrosImpuestosLocales objLocales = null;
			EDOInvoice.Domicilio domicilioExp = null;
			string ExpCiudad = null, ExpEstado = null, ExpPais = null;
			geCFD.cRegimenFiscal regimen;

			bTemp = !ogCFD.esInvalido( infoVenta, "No se ha indicado el documento de venta." );
		
			if ( !bTemp ) return null;
			
				
			cfd = null;
			cfd = new geCFD.cCFDI();
			
			// Repeats the type, status, block and duplicate checks, with dialogs shown.
			bTemp = disponibleParaGenerar( infoVenta, true );
			if ( !bTemp ) return null;
			
			geCFD.cConcepto concepto = null;
			string idDivisa;
			
			try
			{	
			    pkCFDInfo = 0;
			    
				blockDocumentos = new EDOInvoice.BlockDocumentos();
				
				blockDocumentos.connection = connection;
				
				
				// The block gives both the certificate key and the series. If it does not load,
				// pkCFDInfo goes into the next check as 0.
				bTemp = !blockDocumentos.loadBySys_PK( infoVenta.Comprobante.Block );

				if ( !bTemp )
				{
				    pkCFDInfo = blockDocumentos.uf_CFDI_Info;
				}
				
				bTemp = !ogCFD.esInvalido( pkCFDInfo, "El folio asignado al documento no tiene un certificado de sello digital relacionado", true );
			   
				if ( !bTemp ) return null;
				
				// Shared with generarFacturaElectronica, which passes it to guardarCFD as the
				// row's certificate key.
				pkCertificadoUsado = pkCFDInfo;
				
				dtb = null;				
				dtb = ogCFD.openDataTable("SELECT ut_CFDinfo.uf_noCertificado,ut_CFDinfo.uf_Certificado " +
				                          "FROM ut_CFDinfo " + 
				                          "WHERE ut_CFDinfo.Sys_PK=" + pkCFDInfo, true );

                bTemp = !ogCFD.esInvalido( dtb, "Error al acceder a información de certificado de sello digital.");

				if ( !bTemp ) return null;
				
				//Recuperacion de datos (leer al documento de venta)
				fecha = infoVenta.Comprobante.FechaHora;
				bTemp = !ogCFD.esInvalido( fecha, "No se pudo cargar la fecha-hora de venta" );
				if ( !bTemp ) return null;

				serie = blockDocumentos.Serie;

                numeroDelCertificado = ogCFD.stringValue( dtb, "uf_noCertificado");
  
				bTemp = !ogCFD.esInvalido( numeroDelCertificado, "El número de certificado de sello digital es inválido.", false, true );
				if ( !bTemp ) return null;
				
				certificado = ogCFD.stringValue( dtb, "uf_Certificado" );
				// uf_Certificado holds a file path. The file's contents become base64 for the
				// certificado attribute, and null comes back when the file can't be read.
				certificado = certificadoBase64( certificado );
				bTemp = !ogCFD.esInvalido( certificado, "No se pudo cargar el archivo de certificado de sello digital. Asegúrese que la ubicación es correcta.", false, true );
				if ( !bTemp ) return null;
				
				// Decimal places are set only when XML number formatting is on; otherwise the
				// object's own defaults stay in place.
				bTemp = !ogCFD.usarFormatoNumerosXML();
				
				if ( !bTemp )
				{
					cfd.numDecimalesFormatoMontos = ogCFD.NDecsMonto();
					cfd.numDecimalesFormatoVolumen = ogCFD.NDescVolumen();
				}
				
				//*******Atributos del Comprobante:
				cfd.version = 3.2;
				cfd.serie = serie;

				cfd.folio = infoVenta.Comprobante.Folio;
				cfd.fecha = fecha;
				cfd.sello = "";
				cfd.formaDePago = ogCFD.sFormaDePago( infoVenta );
				cfd.noCertificado = numeroDelCertificado;
				cfd.certificado = certificado;
				cfd.condicionesDePago = ogCFD.sCondicionesDePago2( infoVenta );
				cfd.subTotal = ogCFD.roundValue( infoVenta.Comprobante.Subtotal );
				cfd.descuento = ogCFD.roundValue( infoVenta.Comprobante.Descuentos );
				cfd.motivoDescuento = "";
				
				//Añadiendo soporte multimoneda
				cfd.TipoCambio = main.stringFieldValue( infoVenta.Comprobante, "TipoCambio" );
				cfd.Moneda = ""; //El SAT dice que el valor por default de este atributo es el peso mexicano.
				
				// A missing or non-numeric IDivisa leaves Moneda empty. Conversion errors are
				// swallowed here, so they never abort the invoice.
				try
				{
					idDivisa = main.stringFieldValue( infoVenta.Comprobante, "IDivisa");

					bTemp = idDivisa != "";

					if ( bTemp )
					{
						long id = Convert.ToInt64( idDivisa );
						cfd.Moneda = main.codigoDivisa( id );
					}
				}
				catch( System.Exception )
				{
				}
				
				//Impuestos Locales
				objLocales = new cOtrosImpuestosLocales();
                objLocales.connection = connection;
                // Loaded before the total, because its transfer and withholding totals are part of
                // it.
                bTemp = objLocales.load( infoVenta.Comprobante.sys_PK );
				
				if ( !bTemp )
				{
					Log( "Error al cargar otros impuestos locales. " + objLocales.lastErr );						
					return null;					
				}
				
				// total = subtotal - discounts + Impuesto1 + Impuesto2 + IEPS + ISH + local
				// transfers - local withholdings - VAT withheld - ISR withheld. For example, 1000
				// - 100 + 144 with every other amount 0 gives 1044. The local transfer total is
				// read here, before the ISH entry is added to objLocales further down.
				cfd.total = ogCFD.roundValue( infoVenta.Comprobante.Subtotal - infoVenta.Comprobante.Descuentos
				                             + infoVenta.Comprobante.Impuesto1 + infoVenta.Comprobante.Impuesto2 + infoVenta.Comprobante.IEPS + infoVenta.Comprobante.ISH + objLocales.TotaldeTraslados
				                             - objLocales.TotaldeRetenciones - infoVenta.Comprobante.RetencionIVA - infoVenta.Comprobante.RetencionISR );

				cfd.tipoDeComprobante = ogCFD.sTipoComprobante( infoVenta.Comprobante.Documento );
				
				cfd.metodoDePago = main.stringFieldValue( infoVenta.Comprobante, "XMLMetodoPago");
				
				//Esta validación es necesaria por compatibilidad atrás.
				bTemp = !infoEmisor.Emisor.DFiscalComoDExpedicion;
				if ( !bTemp )
				{
					cfd.LugarExpedicion = infoEmisor.CiudadFiscal.Nombre + ", " + infoEmisor.EstadoFiscal.Nombre;
				}
				else
				{
					cfd.LugarExpedicion = infoEmisor.CiudadExpedicion.Nombre + ", " + infoEmisor.EstadoExpedicion.Nombre;
				}
				
				cfd.NumCtaPago = main.stringFieldValue( infoVenta.Comprobante, "XMLNumeroCuentaPago");

				//*******Atributos del Emisor:
				cfd.Emisor.rfc = infoEmisor.Emisor.RFC;
				cfd.Emisor.nombre = infoEmisor.Emisor.NombreFiscal;
				bTemp = !ogCFD.esInvalido( infoEmisor.DomicilioFiscal, "No se pudo cargar el domicilio fiscal del emisor." );												
				if ( !bTemp ) return null;

				cfd.Emisor.DomicilioFiscal.calle = infoEmisor.DomicilioFiscal.DirCalle;
				cfd.Emisor.DomicilioFiscal.noExterior = infoEmisor.DomicilioFiscal.DirNoExt;
				cfd.Emisor.DomicilioFiscal.noInterior = infoEmisor.DomicilioFiscal.DirNoInt;
				cfd.Emisor.DomicilioFiscal.colonia = infoEmisor.DomicilioFiscal.Colonia;
				cfd.Emisor.DomicilioFiscal.localidad = "";
				cfd.Emisor.DomicilioFiscal.referencia = infoEmisor.DomicilioFiscal.Notas;
				cfd.Emisor.DomicilioFiscal.municipio = ogCFD.obtenerUbicacionCorrecta( infoEmisor.CiudadFiscal.Nombre );
				cfd.Emisor.DomicilioFiscal.estado = ogCFD.obtenerUbicacionCorrecta( infoEmisor.EstadoFiscal.Nombre );
				cfd.Emisor.DomicilioFiscal.pais = ogCFD.obtenerUbicacionCorrecta( infoEmisor.PaisFiscal.Nombre );
				cfd.Emisor.DomicilioFiscal.codigoPostal = infoEmisor.DomicilioFiscal.CPostal;

				domicilioExp = null;
				ExpCiudad = null;
				ExpEstado = null;
				ExpPais = null;
				
				// domicilioExp stays null when the fiscal address is used, and the ExpedidoEn
				// block below is filled only when the check does not reject domicilioExp.
				bTemp = !infoEmisor.Emisor.DFiscalComoDExpedicion;
				if ( !bTemp )
				{
					domicilioExp = null;
				}
				else
				{
					domicilioExp		= infoEmisor.DomicilioExpedicion;
					ExpCiudad			= infoEmisor.CiudadExpedicion.Nombre;
					ExpEstado			= infoEmisor.EstadoExpedicion.Nombre;
					ExpPais				= infoEmisor.PaisExpedicion.Nombre;
				}
				
				bTemp = ogCFD.esInvalido( domicilioExp, "" );
				if ( !bTemp )
				{
					cfd.Emisor.ExpedidoEn.calle = domicilioExp.DirCalle;
					cfd.Emisor.ExpedidoEn.noExterior = domicilioExp.DirNoExt;
					cfd.Emisor.ExpedidoEn.noInterior = domicilioExp.DirNoInt;
					cfd.Emisor.ExpedidoEn.colonia = domicilioExp.Colonia;
					cfd.Emisor.ExpedidoEn.localidad = "";
					cfd.Emisor.ExpedidoEn.referencia = domicilioExp.Notas;
					cfd.Emisor.ExpedidoEn.municipio = ogCFD.obtenerUbicacionCorrecta( ExpCiudad );
					cfd.Emisor.ExpedidoEn.estado = ogCFD.obtenerUbicacionCorrecta( ExpEstado );
					cfd.Emisor.ExpedidoEn.pais = ogCFD.obtenerUbicacionCorrecta( ExpPais );
					cfd.Emisor.ExpedidoEn.codigoPostal = domicilioExp.CPostal;
					
					// Once an issuing address is written, its country is required.
					bTemp = !ogCFD.esInvalido( cfd.Emisor.ExpedidoEn.pais, "Falta valor en atributo País en domicilio de expedición.", false, true );
					if ( !bTemp ) return null;
				}
				// At least one tax regime is required. Each one becomes a RegimenFiscal entry, in
				// list order.
				bTemp = infoEmisor.RegimenesFiscales.Count >= 1;
				if ( !bTemp )
				{
					Log( "Debe indicar el régimen fiscal en el que tributa el emisor." );
					return null;
				}
				
				foreach ( cInfoRegimenFiscal regimenDocumento in infoEmisor.RegimenesFiscales )
				{
					regimen = new geCFD.cRegimenFiscal();
					regimen.Regimen = regimenDocumento.Regimen;
					cfd.Emisor.RegimenFiscal.Add( regimen );
					regimen = null;
                }
            
				cfd.Receptor.rfc = infoVenta.Cliente.RFC;
				cfd.Receptor.nombre = infoVenta.Cliente.NombreFiscal;

				// The receiver address is optional, but when it is present it must have a country.
				bTemp = ogCFD.esInvalido( infoVenta.CliDomicilioFiscal, "" );
				if ( !bTemp )
				{					
					cfd.Receptor.Domicilio.calle = infoVenta.CliDomicilioFiscal.DirCalle;
					cfd.Receptor.Domicilio.noExterior = infoVenta.CliDomicilioFiscal.DirNoExt;
					cfd.Receptor.Domicilio.noInterior = infoVenta.CliDomicilioFiscal.DirNoInt;
					cfd.Receptor.Domicilio.colonia = infoVenta.CliDomicilioFiscal.Colonia;
					cfd.Receptor.Domicilio.localidad = "";
					cfd.Receptor.Domicilio.referencia = infoVenta.CliDomicilioFiscal.Notas;
					cfd.Receptor.Domicilio.municipio = ogCFD.obtenerUbicacionCorrecta(infoVenta.CliCiudadFiscal.Nombre);
					cfd.Receptor.Domicilio.estado = ogCFD.obtenerUbicacionCorrecta(infoVenta.CliEstadoFiscal.Nombre);
					cfd.Receptor.Domicilio.pais = ogCFD.obtenerUbicacionCorrecta(infoVenta.CliPaisFiscal.Nombre);
					cfd.Receptor.Domicilio.codigoPostal = infoVenta.CliDomicilioFiscal.CPostal;
					
					bTemp = !ogCFD.esInvalido( cfd.Receptor.Domicilio.pais, "Falta valor en atributo País en domicilio del receptor.", false, true );
					if ( !bTemp ) return null;
				}
				//procesar arreglo de comprobante
				bTemp = infoVenta.arrDComprobante.Count >= 1;
				if ( !bTemp )
				{
					Log( "Error de carga. El documento actual no tiene conceptos a facturar.");
					return null;
				}
				
				concepto = null;
                
				foreach ( EDOInvoice.DComprobante dbcVenta in infoVenta.arrDComprobante )
				{
					concepto		= new geCFD.cConcepto();
			        
					EDOInvoice.Producto producto = new EDOInvoice.Producto();
					producto.connection = connection;
					
					bTemp = producto.loadBySys_PK( dbcVenta.IProducto );
					
					if ( !bTemp )
					{
						Log( "No se pudo obtener el detalle del concepto." );
						return null;
					}
					
					// Stores the loaded product on the line under "oTmpProducto". The transfer-tax
					// loop further down reads its Impuesto1 rate from there instead of loading the
					// product again.
					dbcVenta.addField( "oTmpProducto", OleDbType.BigInt, 0, producto, false );
					
					concepto.cantidad			= dbcVenta.Cantidad;
					concepto.unidad				= dbcVenta.Unidad;
					concepto.noIdentificacion	= producto.Codigo;
					concepto.descripcion		= producto.Descripcion;

					// Notes are added to the description only when the line has notes and the
					// concatenation setting is on. A null or empty join string becomes one space,
					// so "Lamp" with notes "blue" gives "Lamp blue".
					bTemp = dbcVenta.Notas != null && main.getVarBoolValue( cVars.varAdicConcatenarNotas() );
					if ( bTemp )
					{
						string tempStr = main.getVarStrValue( cVars.varAdicCadenaUnion() );
						bTemp = tempStr == null;
						
						if ( bTemp ) tempStr = " ";
						
						bTemp = tempStr == "";
						if ( bTemp ) tempStr = " ";
						
						concepto.descripcion += tempStr + dbcVenta.Notas; 
					}
					
					concepto.valorUnitario		= ogCFD.roundValue(dbcVenta.Precio);
					// importe is rounded from quantity times unit price, not read from a stored
					// line amount; 3 × 12.50 gives 37.50.
					concepto.importe			= ogCFD.roundValue(dbcVenta.Cantidad * dbcVenta.Precio);

					//Añadiendo soporte arrendamientos.
					bTemp = main.esReciboArrendamiento( infoVenta.Comprobante );
					if ( bTemp )
					{
						string numeroCuentaPredial = main.stringFieldValue( infoVenta.Comprobante, "NumeroCuentaPredial" );
						numeroCuentaPredial = numeroCuentaPredial.Trim();

						bTemp = numeroCuentaPredial != "";
						if ( bTemp )
						{
							concepto.CuentaPredial.numero = numeroCuentaPredial;
						}
						else
						{
							Log( "No se ha indicado el número de cuenta predial del inmueble." );
							return null;
						}
					}
					cfd.Conceptos.Add( concepto );
					concepto = null;					
				}
				// Header totals: withheld is VAT plus ISR withheld; transferred is Impuesto1 +
				// Impuesto2 + IEPS + ISH.
				cfd.Impuestos.totalImpuestosRetenidos	= ogCFD.roundValue(infoVenta.Comprobante.RetencionIVA + infoVenta.Comprobante.RetencionISR);
				cfd.Impuestos.totalImpuestosTrasladados	= ogCFD.roundValue(infoVenta.Comprobante.Impuesto1 + infoVenta.Comprobante.Impuesto2 + infoVenta.Comprobante.IEPS + infoVenta.Comprobante.ISH );
				
				// Withholdings are summed from positive per-line values. A tax whose line sum is 0
				// falls back to the header amount. Only taxes above 0 get a Retencion entry, and
				// ISR is added before IVA.
				double totalRetenidoISR = 0, totalRetenidoIVA = 0;
				
				totalRetenidoISR = 0;
				totalRetenidoIVA = 0;
				
				foreach ( EDOInvoice.DComprobante detalle in infoVenta.arrDComprobante )
				{
					bTemp = detalle.RetencionISR > 0;
					if ( bTemp )
					{
						totalRetenidoISR = totalRetenidoISR + detalle.RetencionISR;
					}
					
					bTemp = detalle.RetencionIVA > 0;
					if ( bTemp )
					{
						totalRetenidoIVA = totalRetenidoIVA + detalle.RetencionIVA;
					}
				}
				
				bTemp = totalRetenidoISR == 0;
				if ( bTemp )
				{
					totalRetenidoISR = infoVenta.Comprobante.RetencionISR;
				}
				
				bTemp = totalRetenidoIVA == 0;
				if ( bTemp )
				{
					totalRetenidoIVA = infoVenta.Comprobante.RetencionIVA;
				}
				
				bTemp = totalRetenidoISR > 0;
				if ( bTemp )
				{
					retencion = null;
					retencion = new geCFD.cRetencion();	

					retencion.impuesto = "ISR";
					
					retencion.importe = ogCFD.roundValue( totalRetenidoISR );
					cfd.Impuestos.Retenciones.Add( retencion );
				}
				
				bTemp = totalRetenidoIVA > 0;
				if ( bTemp )
				{
					retencion = null;
					retencion = new geCFD.cRetencion();	
					retencion.impuesto = "IVA";
					retencion.importe = ogCFD.roundValue( totalRetenidoIVA );
					cfd.Impuestos.Retenciones.Add( retencion );
				}
				
				string impuestoName = "";
				double impuestoTasa = 0;
				double impuestoImporte = 0;
				bool impuestosEstanCalculados = false;
				
				impuestoName = "";
					
				impuestoImporte = 0;
				impuestoTasa = 0;
				impuestosEstanCalculados = false;

				// Groups consecutive lines by their product's Impuesto1 rate, always under the
				// name IVA, adding up each line's Impuesto1. When the rate changes, the finished
				// group is added to an existing Traslado with the same name and rate, or added as
				// a new entry. Lines with Impuesto1 of 0 are skipped. Rates 16, 16, 11 with
				// amounts 16, 8, 11 give a 16 group of 24 flushed here, and an 11 group of 11 left
				// for the final flush.
				foreach ( EDOInvoice.DComprobante dbcVenta in infoVenta.arrDComprobante )
				{
					bTemp = dbcVenta.Impuesto1 > 0;
					if ( bTemp )
					{ 
						impuestosEstanCalculados = true;
						bTemp = impuestoName == "";
						if ( bTemp ) impuestoName = "IVA";
						
						bTemp = impuestoTasa == 0;
						if ( bTemp ) impuestoTasa = ((EDOInvoice.Producto)dbcVenta.field("oTmpProducto").value).Impuesto1; 
						
						bTemp = impuestoTasa == ((EDOInvoice.Producto)dbcVenta.field("oTmpProducto").value).Impuesto1;
						
						if ( !bTemp )
						{
							traslado		= null;
							
							bool found = false;
							
							foreach ( geCFD.cTraslado impuestoTraslado in cfd.Impuestos.Traslados )
							{
								bTemp = impuestoTraslado.impuesto == impuestoName && impuestoTraslado.tasa == impuestoTasa;
								
								if ( bTemp )
								{
									impuestoTraslado.importe += impuestoImporte;
									found = true;
									break;
								}
							}
							
							bTemp = found;
							if ( !bTemp )
							{
								traslado		= new geCFD.cTraslado();
							
								traslado.impuesto = impuestoName;
								traslado.tasa = impuestoTasa;
								traslado.importe = impuestoImporte;
							
								cfd.Impuestos.Traslados.Add( traslado );	
								traslado		= null;
							}
							
							// Starts the next group with this line's rate and amount.
							impuestoTasa = ((EDOInvoice.Producto)dbcVenta.field("oTmpProducto").value).Impuesto1;
							impuestoImporte = dbcVenta.Impuesto1;
				
				
						}
						else
						{
							impuestoImporte = impuestoImporte + dbcVenta.Impuesto1;
						}
					}
				}
				// Flushes the last open group in the same way. If a fourth line went back to rate
				// 16 with amount 4, it would be added to the existing 16 entry, making 28.
				bTemp = impuestosEstanCalculados;
				if ( bTemp )
				{
					traslado		= null;
					
					bool found = false;
					
					foreach ( geCFD.cTraslado impuestoTraslado in cfd.Impuestos.Traslados )
					{
						bTemp = impuestoTraslado.impuesto == impuestoName && impuestoTraslado.tasa == impuestoTasa;
						
						if ( bTemp )
						{
							impuestoTraslado.importe += impuestoImporte;
							found = true;
							break;
						}
					}
					
					bTemp = found;
					if ( !bTemp )
					{
						traslado		= new geCFD.cTraslado();
					
						traslado.impuesto = impuestoName;
						traslado.tasa = impuestoTasa;
					
						// Only when the last group creates a new entry and the sale has IEPS is
						// IEPS × rate / 100 added to it. With IEPS 10 and rate 16 that adds 1.6; a
						// group merged into an existing entry gets nothing extra.
						bTemp = infoVenta.Comprobante.IEPS > 0;
						if ( bTemp )
						{ 
							traslado.importe = impuestoImporte + ( ( infoVenta.Comprobante.IEPS * impuestoTasa ) / 100 );
						}
						else
						{
							traslado.importe = impuestoImporte;
						}
					
						cfd.Impuestos.Traslados.Add( traslado );	
						traslado = null;
					}
				}
				
				impuestoName = "";
				impuestoTasa = 0;
				impuestoImporte = 0;
				impuestosEstanCalculados = false;
			
				bTemp = infoVenta.Comprobante.IEPS > 0;
				if ( bTemp )
				{
					traslado		= new geCFD.cTraslado();
					
					traslado.impuesto = "IEPS";
					// The IEPS rate is worked out, not read: IEPS / (subtotal - discounts),
					// rounded to 2 places, times 100. IEPS 8 on 100 gives 0.08, so 8; IEPS 7.3 on
					// 100 gives 0.07, so 7.
					traslado.tasa = Convert.ToDouble( Math.Round( infoVenta.Comprobante.IEPS / (infoVenta.Comprobante.Subtotal - infoVenta.Comprobante.Descuentos), 2 ) * 100 );
					traslado.importe = infoVenta.Comprobante.IEPS;
				
					cfd.Impuestos.Traslados.Add( traslado );	
					traslado		= null;
				}
				
				// Every transfer amount, whether merged, new or IEPS, is rounded once here.
				foreach ( geCFD.cTraslado traslado4round in cfd.Impuestos.Traslados )
				{
					traslado4round.importe	= ogCFD.roundValue( traslado4round.importe );
				}

				// ISH becomes a local transfer with the pISH rate, and that alone can make the
				// complement below appear.
				bTemp = infoVenta.Comprobante.ISH > 0;
				if ( bTemp )
				{
					cTrasladoLocal trasladoLocal = new cTrasladoLocal();

					trasladoLocal.ImpLocTrasladado = "ISH";
					trasladoLocal.TasadeTraslado = pISH;
					trasladoLocal.Importe = infoVenta.Comprobante.ISH;

					objLocales.add_and_sum_Traslado( trasladoLocal );
				}
			
				// The ImpuestosLocales complement is built only when local transfers or
				// withholdings are above 0.
				bTemp = objLocales.TotaldeTraslados > 0 || objLocales.TotaldeRetenciones > 0;
				if ( bTemp )
				{

					geCFD.cMyElement _complemento = new geCFD.cMyElement();
					_complemento.Prefix = "cfdi";
					_complemento.Name = "Complemento";
					_complemento.URI = "http://www.sat.gob.mx/cfd/3";

					geCFD.cMyElement _implocales = new geCFD.cMyElement();
					_implocales.Prefix = "implocal";
					_implocales.Name = "ImpuestosLocales";
					_implocales.URI = "http://www.sat.gob.mx/implocal";

					geCFD.cMyAttribute _atributoImpLocales = null;

					_atributoImpLocales = new geCFD.cMyAttribute();
					_atributoImpLocales.Name = "version";
					_atributoImpLocales.Value = "1.0";
					_implocales.Attributes.Add( _atributoImpLocales );

					_atributoImpLocales = null;
					_atributoImpLocales = new geCFD.cMyAttribute();
					_atributoImpLocales.Name = "TotaldeRetenciones";
					// Zero is written out as "0.00", because the "#.00" format would give ".00"
					// for zero.
					bTemp = objLocales.TotaldeRetenciones == 0;
					if ( bTemp )
					{
						_atributoImpLocales.Value = "0.00";
					}
					else
					{
						_atributoImpLocales.Value = objLocales.TotaldeRetenciones.ToString("#.00");
					}

					_implocales.Attributes.Add( _atributoImpLocales );

					_atributoImpLocales = null;
					_atributoImpLocales = new geCFD.cMyAttribute();
					_atributoImpLocales.Name = "TotaldeTraslados";
					// Same zero handling for the transfer total as for the withholding total
					// above.
					bTemp = objLocales.TotaldeTraslados == 0;
					if ( bTemp )
					{
						_atributoImpLocales.Value = "0.00";
					}
					else
					{
						_atributoImpLocales.Value = objLocales.TotaldeTraslados.ToString("#.00");
					}
					_implocales.Attributes.Add( _atributoImpLocales );				
						
					// One RetencionesLocales element per stored withholding, each with its name,
					// and its rate and amount formatted "#.00".
					bTemp = objLocales.TotaldeRetenciones > 0;
					if ( bTemp )
					{
						foreach ( cRetencionLocal retencion_Imp in objLocales.RetencionesLocales )
						{
							geCFD.cMyElement _ret = new geCFD.cMyElement();
							_ret.Prefix = "implocal";
							_ret.Name = "RetencionesLocales";
							_ret.URI = "http://www.sat.gob.mx/implocal";

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "ImpLocRetenido";
							_atributoImpLocales.Value = retencion_Imp.ImpLocRetenido;
							_ret.Attributes.Add( _atributoImpLocales );

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "TasadeRetencion";
							_atributoImpLocales.Value = retencion_Imp.TasadeRetencion.ToString("#.00");
							_ret.Attributes.Add( _atributoImpLocales );

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "Importe";
							_atributoImpLocales.Value = retencion_Imp.Importe.ToString("#.00");
							_ret.Attributes.Add( _atributoImpLocales );

							_implocales.Elements.Add( _ret );
						}
					}
					// One TrasladosLocales element per stored transfer, including the ISH entry
					// added above, with the same "#.00" formatting.
					bTemp = objLocales.TotaldeTraslados > 0;
					if ( bTemp )
					{
						foreach ( cTrasladoLocal trasladoLocal in objLocales.TrasladosLocales )
						{
							geCFD.cMyElement _trs = new geCFD.cMyElement();
							_trs.Prefix = "implocal";
							_trs.Name = "TrasladosLocales";
							_trs.URI = "http://www.sat.gob.mx/implocal";

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "ImpLocTrasladado";
							_atributoImpLocales.Value = trasladoLocal.ImpLocTrasladado;
							_trs.Attributes.Add( _atributoImpLocales );

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "TasadeTraslado";
							_atributoImpLocales.Value = trasladoLocal.TasadeTraslado.ToString("#.00");
							_trs.Attributes.Add( _atributoImpLocales );

							_atributoImpLocales = null;
							_atributoImpLocales = new geCFD.cMyAttribute();
							_atributoImpLocales.Name = "Importe";
							_atributoImpLocales.Value = trasladoLocal.Importe.ToString("#.00");
							_trs.Attributes.Add( _atributoImpLocales );

							_implocales.Elements.Add( _trs );
						}
					}

					_complemento.Elements.Add( _implocales );

			
					// Declares the implocal namespace and adds its URI and XSD to schemaLocation
					// before the complement is attached to the document.
					cfd.new_xmlns( "xmlns:implocal", "http://www.sat.gob.mx/implocal" );
					cfd.new_schemaLocation( "http://www.sat.gob.mx/implocal" );
					cfd.new_schemaLocation( "http://www.sat.gob.mx/sitio_internet/cfd/implocal/implocal.xsd" );
					
					cfd.Complemento = _complemento.getElement( cfd.cfdXmlDocument );
				}
        return cfd;
			}
			catch ( System.Exception er )
			{
                Log("Error al generar factura electrónica. " + er.Message);
				return null;
			}
		}

		/// <summary>
		/// Guarda registro CFDI
		/// </summary>
		/// <param name="sXmlFile">Archivo xml CFDI</param>
		/// <param name="sCadenaOriginal">Cadena original del CFDI</param>
		/// <param name="sSelloDigital">Sello Digital</param>
		/// <param name="pkVenta">Clave primaria del registro de venta</param>
		/// <param name="pkCFDInfo">Clave primaria de la información del certificado</param>
		/// <param name="trans">Transacción en curso</param>
		/// <returns>Clave primaria del registro guardado</returns>
		private long guardarCFD(  string sXmlFile, string sCadenaOriginal, string sSelloDigital, long pkVenta, long pkCFDInfo, System.Data.OleDb.OleDbTransaction trans )
		{	
			// Inserts the ut_CFD row with the original string, seal, sale key and certificate key,
			// marks it type 3 and not cancelled, then copies the sealed temp XML to the invoice
			// path. Returns the new key or 0, and 0 makes the caller roll back.
			try
			{
				EDOInvoice.ut_CFD ufcfd = new EDOInvoice.ut_CFD();
				
				ufcfd.connection = connection;
				ufcfd.transaction = trans;
				ufcfd.addNew();
			    
				ufcfd.uf_CadenaOriginal = sCadenaOriginal;
				ufcfd.uf_SelloDigital = sSelloDigital;
				
				ufcfd.uf_IVenta = pkVenta;
			    ufcfd.uf_CFDI_Info = pkCFDInfo;
			    
			    ufcfd.uf_CanceladoSAT = 0;
			    ufcfd.uf_Tipo = 3;
			    
				// bTemp holds the negation of update's result, so the next test enters the copy
				// branch only when the row was written.
				bool bTemp = !ufcfd.update();
				    
				if ( !bTemp )
				{
					String nameXMLFile;
                    
                    // The name is built inside the transaction because the new row is not
                    // committed yet. An existing file returns 0, which makes the caller roll back
                    // the insert.
                    nameXMLFile = main.getCFDFileName( pkVenta, trans ) + ".xml";
                    bTemp = File.Exists( nameXMLFile );
                    if ( bTemp )
				    {
				        Log ( "Error al guardar factura electrónica. Ya existe un archivo con el mismo nombre: " + nameXMLFile );
				        return 0;
				    }
                    File.Copy( sXmlFile, nameXMLFile, true );
					
					return ufcfd.sys_PK;
				}

				Log ( "Error al guardar factura electrónica. " + ufcfd.lastError );

				ufcfd = null;
				return 0;				
			}
			catch( System.Exception )
			{
				// Any exception returns 0 with no message of its own.
				return 0;
			}
		}
		
		private string certificadoBase64( string filename ) 
		{
			// Returns base64 of the file's contents, or logs the helper's error and returns null.
			string b64 = proccess.doBase64FromFile( filename );
			
			if ( b64 != null )
			{
				return b64;
			}
				
			Log( "No se pudo incluir el certificado de sello digital. " + proccess.lastError );
			return null;
		}
		
		private string rutaXSLT_TDF()
		{
		    // Fixed location of the TFD original-string stylesheet under the resource root, unlike
		    // the CFDI XSLT, which comes from configuration.
		    return Path.Combine(main.rootResourcePath, "CFDI\\xslt\\cadenaoriginal_TFD_1_0.xslt");
	    }
	    
		private int timbrar( long pkcfd, String Emisor_rfc, String Receptor_rfc, double total, String archivoxml, string xslt_TFD )
		{
		    // Sends a sealed XML to the provider and stores the stamp. Returns 1 when the stamp
		    // data was saved in ut_CFD and the stamped XML was copied. Returns 2 when the provider
		    // stamped but a later step failed: download, reading the stamp, updating the row or
		    // saving the file. Returns 0 when nothing was stamped or the row could not be loaded.
		    string msgError = "Error al crear timbre fiscal digital. ";
			int retVal = 0;
			
			EDOInvoice.ut_CFD ufcfd = null;
			
			try
			{
				ufcfd = new EDOInvoice.ut_CFD();
				ufcfd.connection = connection;

				bool bTemp = ufcfd.loadBySys_PK( pkcfd );
				
				if ( !bTemp ) 
				{ 
					Log( "No se pudo cargar el registro ut_CFD. " + ufcfd.lastError );
					return 0; 
				}
			   
				// The row's GUID is sent with the file and RFCs; cancelarCFDI later sends the same
				// GUID in its data string.
				String uuid = ufcfd.sys_GUID;
				
				string archivoxmltimbrado;
        
                archivoxmltimbrado = main.PAC_edicom.timbrarCFDI( archivoxml, Emisor_rfc, Receptor_rfc, uuid );
			    
			    // Only SIN_ERROR and any status not listed here continue to the storing steps.
			    switch ( main.PAC_edicom.cfdiStatus )
				{
				    case (int)geCFD.eCFDIStatus.SIN_ERROR:
				        break;
					case (int)geCFD.eCFDIStatus.ERROR_SERVIDOR:
					case (int)geCFD.eCFDIStatus.ERROR_USUARIO:
						Log( msgError + main.PAC_edicom.ErrDesc );						
						return 0;
					case (int)geCFD.eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO:
					    // ErrCode 99 only changes the label to the server's message instead of the
					    // provider's; both give 0.
					    bTemp = ( main.PAC_edicom.ErrCode == 99 );
						if ( !bTemp )
						{
							Log( msgError + "Mensaje del proveedor del servicio: " + main.PAC_edicom.ErrDesc );
						}
						else
						{
						    Log( msgError + "Mensaje del servidor: " + main.PAC_edicom.ErrDesc );
						}						
						return 0;
					case (int)geCFD.eCFDIStatus.ERROR_DESCARGA_COMPROBANTE:
					    Log( "El comprobante fue correctamente timbrado pero no se pudo descargar. " + main.PAC_edicom.ErrDesc );
						// Stamped but not downloaded: the result is 2, and nothing is stored
						// locally.
						retVal = 2;
						return retVal;
					case (int)geCFD.eCFDIStatus.ERROR_PROCESAMIENTO_COMPROBANTE:
						Log( msgError + main.PAC_edicom.ErrDesc );
						return 0;
				}
			    
				geCFD.cTimbreFDInfo tfdInfo = new geCFD.cTimbreFDInfo();
				string cadenaoriginaltfd = "";
				// If the stamp data can't be read, tfdInfo becomes null, and only the XML is saved
				// further down, with result 2.
				bTemp = tfdInfo.loadInfoFromFile( archivoxmltimbrado );
				
				if ( !bTemp )
				{
					Log( "Error al cargar objeto geCFD.cTimbreFDInfo. El comprobante ha sido timbrado, pero no es posible crear la versión de impresión. " + tfdInfo.lastError );
					retVal = 2;
					tfdInfo = null;
				}
			 
				// The TFD original string is computed even so. If that fails it becomes empty and
				// the stamp data is still saved.
				cadenaoriginaltfd = proccess.createOriginalString( archivoxmltimbrado, xslt_TFD );
				
				bTemp = !ogCFD.esInvalido( cadenaoriginaltfd, "Error al generar cadena original del timbre fiscal digital. " + proccess.lastError, false, true ) ;
				if ( !bTemp ) cadenaoriginaltfd  = "";
				
                bTemp = tfdInfo != null;
				bool xmlGuardado;
				
				if ( bTemp ) 
				{
					// The stamped XML is copied before the row is updated, so a failed update
					// still leaves the file in place.
					xmlGuardado = guardarXMLCFDI( archivoxmltimbrado, ufcfd.uf_IVenta );
					
					String tempFileQRImage;
					
					tempFileQRImage = proccess.getTempFileName();
					
					// The QR image is built from both RFCs, the total as text and the UUID, and
					// written to a temp file.
					bTemp = main.uiCBB.getImgCBB( Emisor_rfc, Receptor_rfc, total.ToString(), tfdInfo.UUID, tempFileQRImage );
					
					if ( !bTemp )
					{
						Log( "No se pudo generar código de barrras bidimiensional" );
					}
					
					ufcfd.uf_CadenaOriginalSAT = cadenaoriginaltfd;
					ufcfd.uf_SelloDigitalSAT = tfdInfo.selloSAT;
					ufcfd.uf_FolioSAT = tfdInfo.UUID;
					ufcfd.uf_NoCertificadoSAT = tfdInfo.noCertificadoSAT;
					ufcfd.uf_FechaHoraCerSAT = tfdInfo.FechaTimbrado;
					// The QR image is stored only when it was written; the stamp data is saved either way.
					if ( bTemp ) ufcfd.uf_CBB = File.ReadAllBytes( tempFileQRImage );
					
					// The UUID written to uf_FolioSAT is the value timbrarSeleccionado and
					// cancelarCFDI test later.
					bTemp = ufcfd.update();

					if ( bTemp ) 
					{
						retVal = 1;
					}
					else
					{
						retVal = 2;
						Log ( "El timbre fue generado pero ocurrió un error al guardar información de TFD en base de datos...");
					}

					// The QR temp file is deleted whether or not it was read.
					ogCFD.DeleteFile( tempFileQRImage );
				}
				else
				{
				    xmlGuardado = guardarXMLCFDI( archivoxmltimbrado, ufcfd.uf_IVenta );
					retVal = 2;
					Log ( "Se guardó únicamente el XML timbrado...Error al recuperar información del archivo.");
				}
				
				    // The provider's temp file is deleted only after it has been copied by
				    // guardarXMLCFDI; otherwise it is kept and the user is told where.
				    if ( xmlGuardado ) ogCFD.DeleteFile( archivoxmltimbrado);
				    else
				    {
				        retVal = 2;
				        Log( "El comprobante fue timbrado pero no se pudo guardar el XML timbrado en la carpeta del comprobante. Se conserva en: " + archivoxmltimbrado );
				    }

				return retVal;
			}
			catch (System.Exception er)
			{											
				// An exception after the provider call still returns 0, even if the invoice was
				// already stamped.
				Log( "Error al obtener timbre fiscal digital." + er.Message );
				return 0;
			}
		}
		
		private bool guardarXMLCFDI( string fileName, long pkventa  )
		{
			// Copies the stamped file next to the invoice as the base name plus ".cfdi.xml", or
			// with "_2" added when that name exists. Returns false if both names exist or any step
			// throws. File.Copy here never overwrites. A second copy is then handed to
			// GuardarCopiaComprobante with only the target's file name.
			try
			{
				String nameXMLTimbrado;
				
				nameXMLTimbrado = main.getCFDFileName( pkventa ) + ".cfdi.xml";
				bool bTemp = File.Exists( nameXMLTimbrado );
				if ( bTemp )
				{
				    Log( "Ya existe un archivo con el mismo nombre en la carpeta destino del CFDI" );
				    nameXMLTimbrado = nameXMLTimbrado + "_2";
				    bTemp = File.Exists( nameXMLTimbrado );
				    if ( bTemp )
				    {
				        return false;
				    }
				}
                   
			    File.Copy( fileName, nameXMLTimbrado );

				main.GuardarCopiaComprobante( fileName, Path.GetFileName( nameXMLTimbrado ) );
				
				return true;
			}
			catch ( System.Exception er )
			{
				main.showMsg ( er.Message, MessageBoxIcon.Warning );
				return false;
			}
		}

		#endregion
		
		
		private void Log( string msg )
		{
			// Each "log" entry is a warning dialog with a fixed heading, so every call stops the
			// user until it is closed.
			main.showMsg( "Error al genear CFD.\n" + msg, MessageBoxIcon.Warning );
		}

	}
}
