/*
 * Sets up a per-user data folder from the resources installed beside the executable and, on
 * request, refreshes every registered company's print templates. Load does all the work on the UI
 * thread. It seeds appcfg.sys when absent, appends unregistered company subfolders to it, creates
 * the sample company folders and copies their files without overwriting, and runs updateSystem
 * when Main set arg_update. updateSystem reads the company list back from appcfg.sys, copies the
 * shared templates over each company's own copies with backups, and opens each database through
 * getConnection so addTemplates can upsert template records through Plantilla and DPlantilla. Each
 * helper catches its own errors and appends them to slog through msg, so one failing file or
 * statement does not stop the run.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.IO;

using EDOInvoice;
using EDAS.eMSAccess;

namespace postInstallFD
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Only builds the designer controls. Main assigns arg_update after this constructor
        /// returns and before Application.Run shows the form, so the flag is already final when
        /// Load reads it.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by failed copies or folder creation. Never cleared during a run.
        /// </summary>
        bool errors = false;
        /// <summary>
        /// Empty until Load sets it to the roaming folder plus applicationFolderName. fillAppCfg,
        /// updateSystem and every destination path read it, so none of them may run before Load has
        /// assigned it.
        /// </summary>
        string rootResourcePath = "";
        /// <summary>
        /// Names the subfolder under the roaming application data folder. copyFolder starts from
        /// its own separate literal, so changing this value does not move the resource folder
        /// beside the executable.
        /// </summary>
        string applicationFolderName = "FactuDesk";
        /// <summary>
        /// The Jet 4.0 provider is only available to 32-bit processes, so the build target affects
        /// whether any database opens.
        /// </summary>
        string oledbDefaultDriver = "Microsoft.Jet.OLEDB.4.0";
        /// <summary>
        /// Receives every message passed to msg during the run: errors from copies, folder
        /// creation, SQL statements, connections and template records alike, all in one string.
        /// </summary>
        string slog = "";

        /// <summary>
        /// Starts as a bare folder name and becomes an absolute path beside the executable at the
        /// start of Load. A helper reading it earlier would get a relative path, which file calls
        /// resolve against the current directory.
        /// </summary>
        string copyFolder = "FactuDesk";
        /// <summary>
        /// Computed once when the form is built. Every backup made in one run shares the same date
        /// suffix.
        /// </summary>
        string sufijoRespaldo = "_" + DateTime.Now.ToString("ddMMyyyy");
        /// <summary>
        /// Appended after ".bk" in every backup name. It is trimmed, so surrounding spaces would
        /// not reach the file name.
        /// </summary>
        string numRespaldo = "6";

        /// <summary>
        /// Public so Main can set it between construction and Application.Run. When false, Load
        /// only creates folders and copies files, and no database is opened or changed.
        /// </summary>
        public bool arg_update = false;

        /// <summary>
        /// Runs the whole install once, in a fixed order: seed config, company registration, sample
        /// company folders and files, then the optional update. The progress values 10, 30, 50, 70
        /// and 100 are set at fixed points between groups of steps, not in proportion to work done,
        /// and the bar advances even when those steps failed.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // copyFolder holds the installed resources next to the executable. Everything is
            // copied from here into the per-user data folder.
            this.copyFolder = this.join(Application.StartupPath, this.copyFolder);
            // The per-user roaming application data folder is the root for appcfg.sys, company
            // folders and the shared Templates folder.
            this.rootResourcePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // Path.Combine inserts the separator, so the root becomes <roaming
            // folder>\<applicationFolderName>. Nothing is created on disk yet. The first
            // makeFolder call below does that.
            this.rootResourcePath = Path.Combine(this.rootResourcePath, this.applicationFolderName);
            pb.Value = 10;
            // All work runs on the UI thread inside Load. DoEvents lets the progress bar repaint
            // between steps.
            Application.DoEvents();
            // The seed file is copied only when absent, so existing company registrations are
            // never overwritten. On a first run the data folder is made for it first.
            makeFolder(this.rootResourcePath);
            // File.Exists also returns false when the path cannot be checked, for example on a
            // permission error. In that case the copy is attempted and its failure is logged. An
            // existing appcfg.sys, even an empty one, is kept as it is.
            if (!File.Exists(join(this.rootResourcePath, "appcfg.sys")))
            {
                //en caso de no existir hay que copiarlo desde el folder inicial                 
                copyFile(join(this.copyFolder, "appcfg.sys"), join(this.rootResourcePath, "appcfg.sys"));
            }
            // Must run after the seed copy above, because it reads the file. If that copy failed,
            // the read throws and is only logged.
            this.fillAppCfg(join(this.rootResourcePath, "appcfg.sys"));
            //actualización de recursos de plantillas para la última versión del sistema
            //EJFACTUDESK01 -> CSD ejemplo del SAT, Recibo, templates, database para E,CFD,CBB
            string destinationDB = join(this.rootResourcePath, "EJFACTUDESK01");
            // The source sample company lies under copyFolder with the same folder name as the
            // destination under rootResourcePath. Each file below is therefore addressed by one
            // relative path applied to both roots.
            string currentDB = join(this.copyFolder, "EJFACTUDESK01");
            // Folders are created before the copies into them. Directory.CreateDirectory also
            // builds any missing parent, including the application data folder itself.
            makeFolder(destinationDB);
            // Templates receives the .tdf layouts. Recibo, NCredito and Factura each receive one
            // .loc file, and cer_digital_ejemplo_SAT receives the sample certificate files.
            // makeFolder leaves existing folders alone, so a reinstall keeps their contents.
            makeFolder(join(destinationDB, "Templates"));
            makeFolder(join(destinationDB, "Recibo"));
            makeFolder(join(destinationDB, "NCredito"));
            makeFolder(join(destinationDB, "Factura"));
            makeFolder(join(destinationDB, "cer_digital_ejemplo_SAT"));
            // Copied without replace, so an existing sample database keeps its data on reinstall.
            copyFile(join(currentDB, "database.dge"), join(destinationDB, "database.dge"));
            
            // copyFile never throws, so the bar reaches 30 even when the database copy failed.
            // Only slog and the errors flag record that failure.
            pb.Value = 30;
            Application.DoEvents();

            // Each template keeps its file name and moves from Templates under the source company
            // to Templates under the destination one. For example, Recibo.tdf is copied only when
            // the destination Templates folder has no Recibo.tdf yet, so an edited layout survives
            // a reinstall.
            copyFile(join(join(currentDB, "Templates"),"Recibo.tdf"),join(join(destinationDB,"Templates"),"Recibo.tdf"));
            // Every name in this list except the three plain .tdf files (Recibo.tdf, Nota de
            // credito.tdf and Factura.tdf) matches the file part of an Archivo value that
            // addTemplates writes. The plain files get no record from addTemplates.
            copyFile(join(join(currentDB, "Templates"),"Recibo.e.tdf"),join(join(destinationDB,"Templates"),"Recibo.e.tdf"));
            copyFile(join(join(currentDB, "Templates"),"Recibo.cfdi.tdf"),join(join(destinationDB,"Templates"),"Recibo.cfdi.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Recibo.cbb.tdf"),join(join(destinationDB,"Templates"), "Recibo.cbb.tdf"));

            // Credit-note layouts follow the same four variants as the receipts: plain, .e, .cfdi
            // and .cbb, each copied only when absent.
            copyFile(join(join(currentDB,"Templates"), "Nota de credito.tdf"), join(join(destinationDB, "Templates"), "Nota de credito.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Nota de credito.e.tdf"), join(join(destinationDB, "Templates"), "Nota de credito.e.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Nota de credito.cfdi.tdf"), join(join(destinationDB, "Templates"), "Nota de credito.cfdi.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Nota de credito.cbb.tdf"), join(join(destinationDB, "Templates"), "Nota de credito.cbb.tdf"));

            // Invoices have a fifth variant, .e2. Its record in addTemplates uses INNER JOINs to
            // the seal tables where the .e variant uses LEFT JOINs.
            copyFile(join(join(currentDB, "Templates"), "Factura.tdf"), join(join(destinationDB, "Templates"), "Factura.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura.e.tdf"), join(join(destinationDB, "Templates"), "Factura.e.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura.e2.tdf"), join(join(destinationDB, "Templates"), "Factura.e2.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura.cfdi.tdf"), join(join(destinationDB, "Templates"), "Factura.cfdi.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura.cbb.tdf"), join(join(destinationDB, "Templates"), "Factura.cbb.tdf"));

            // These names contain spaces and are passed to Path.Combine unchanged. In
            // updateSystem, short dotted sources such as f.constructoras.cbb.tdf are copied onto
            // these same target names in each company's Templates folder.
            copyFile(join(join(currentDB, "Templates"), "Factura Constructoras.cbb.tdf"), join(join(destinationDB, "Templates"), "Factura Constructoras.cbb.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura Constructoras.cfd.tdf"), join(join(destinationDB, "Templates"), "Factura Constructoras.cfd.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura Constructoras.cfdi.tdf"), join(join(destinationDB, "Templates"), "Factura Constructoras.cfdi.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Factura Conceptos.cfdi.tdf"), join(join(destinationDB, "Templates"), "Factura Conceptos.cfdi.tdf"));
            copyFile(join(join(currentDB, "Templates"), "Recibo Otros Impuestos.cfdi.tdf"), join(join(destinationDB, "Templates"), "Recibo Otros Impuestos.cfdi.tdf"));

            pb.Value = 50;
            Application.DoEvents();

            // Each document type gets one .loc file inside its own folder. These are copied
            // without replace, like the templates, so a customized file stays in place.
            copyFile(join(join(currentDB,"Recibo"),"recibo.loc"),join(join(destinationDB,"Recibo"),"recibo.loc"));
            copyFile(join(join(currentDB,"NCredito"),"ncredito.loc"),join(join(destinationDB,"NCredito"),"ncredito.loc"));
            copyFile(join(join(currentDB,"Factura"),"factura.loc"),join(join(destinationDB,"Factura"),"factura.loc"));

            // The sample certificate set is copied file by file. A missing source affects only
            // that one file, and the rest of the set and the later steps still run.
            copyFile(join(join(currentDB, "cer_digital_ejemplo_SAT"), "LEAME.txt"), join(join(destinationDB, "cer_digital_ejemplo_SAT"), "LEAME.txt"));
            copyFile(join(join(currentDB, "cer_digital_ejemplo_SAT"), "Contraseña de Clave Privada.txt"), join(join(destinationDB, "cer_digital_ejemplo_SAT"), "Contraseña de Clave Privada.txt"));
            copyFile(join(join(currentDB,"cer_digital_ejemplo_SAT"),"aaa010101aaa_CSD_01.key"),join(join(destinationDB,"cer_digital_ejemplo_SAT"),"aaa010101aaa_CSD_01.key"));
            copyFile(join(join(currentDB,"cer_digital_ejemplo_SAT"),"aaa010101aaa_CSD_01.cer"),join(join(destinationDB,"cer_digital_ejemplo_SAT"),"aaa010101aaa_CSD_01.cer"));
            // The first 70 percent covers file setup only. When an update is requested, it runs
            // entirely between here and 100 and waits on the question dialog in updateSystem
            // before touching any company.
            pb.Value = 70;
            Application.DoEvents();
            //actualizacion de la BD en cada ubicación en la que esta instalado el sistema
            if (arg_update)
            {
                // The boolean result is not read. Load continues to 100 and closes whether it
                // returned true or false.
                updateSystem();
            }
            pb.Value = 100;
            Application.DoEvents();
            // Closing the form triggers FormClosed, which ends the application. The run is over as
            // soon as Load finishes, whatever errors occurred.
            this.Close();
        }

        /// <summary>
        /// Registers every company folder under the data root in appcfg.sys. Read or write errors
        /// are logged and the install continues.
        /// </summary>
        private void fillAppCfg(string spath)
        {
            try
            {
                // A missing or locked appcfg.sys throws here, the catch logs it, and no folder is
                // registered in this run. The whole file is held in memory and written back whole.
                string txt = File.ReadAllText(spath);
                // Only direct subfolders of the data root are considered. The scan runs before the
                // sample company folder is created below, so a folder created in this run is
                // registered on a later run.
                string[] sdirs = Directory.GetDirectories(this.rootResourcePath);
                string name = "";
                // Tracks whether any line was appended, so the file is written at most once per
                // call and only when its content changed.
                bool fbb = false;

                // Directory.GetDirectories does not promise any order, so new entries may be
                // appended in any sequence. With no subfolders the loop does nothing and the file
                // is not rewritten.
                foreach (string sdir in sdirs)
                {
                    // For a folder path without a trailing separator, GetFileName returns its last
                    // segment. For example, <root>\EMP01 gives EMP01, the text compared against
                    // and stored in appcfg.sys.
                    name = Path.GetFileName(sdir);
                    // These folder names are shared resource folders, not companies, so they are
                    // never registered.
                    if (name.ToLower() == "cfd" || name.ToLower() == "templates" || name.ToLower() == "cfdi") continue;
                    // The check is a case-insensitive substring search over the whole file. A
                    // folder is skipped whenever its name appears anywhere in the text, including
                    // inside a longer registered name. New entries are written in upper case,
                    // followed by '|', on a new line.
                    if (!txt.ToUpper().Contains(name.ToUpper())) { txt += "\r\n" + name.ToUpper() + "|"; fbb = true; }
                }
                // The file is rewritten only when at least one folder was added, so a run with
                // nothing new leaves appcfg.sys as it was.
                if (fbb) { File.WriteAllText(spath, txt); }
            }
            catch (Exception e) { msg(e.Message); }
        }
        
        /// <summary>
        /// Re-applies templates to each company listed in appcfg.sys. An exception the helpers do
        /// not absorb, such as an unreadable appcfg.sys, leaves the loop, skips every remaining
        /// company and makes the method return false.
        /// </summary>
        private bool updateSystem()
        {
            try
            {
                //actualiza todas las BD que están el archivo appcfg   
                string txt = File.ReadAllText(this.join(this.rootResourcePath, "appcfg.sys"));
                // appcfg.sys is split on '\r' only, so every entry after the first still begins
                // with '\n', which the Replace below strips. For example, "A|\r\nB|" splits into
                // "A|" and "\nB|", which become the folders A and B.
                string[] sndir = txt.Split(new char[] {'\r'});
                string sdir,spath,sharedTemplates,companyTemplates;
                OleDbConnection cnn = null;
                // Holds the user's single answer. The question is asked once, before any company
                // is touched, so the same choice applies to all of them.
                bool update2017 = false;
                //verifica si se realizará la actualización de templates
                if (MessageBox.Show("Se integrarán las nuevas versiones de las plantillas para impresión de comprobantes. Este proceso " +
                    "reemplaza los archivos y registros que conforman las plantillas actuales del sistema. " +
                    "¿Desea continuar y actualizar las plantillas de impresión?", "Actualización", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) 
                {
                    update2017 = true;
                }
                // Entries are processed in file order. A folder listed twice is processed twice.
                // On the second pass the already replaced files are backed up under the same dated
                // names, overwriting the first backups.
                foreach (string n in sndir)
                {
                    // Only the text before the first '|' is used as the folder name. A blank line
                    // yields an empty name, so the path becomes the data root itself, and it is
                    // processed only if a database.dge sits there.
                    sdir = join(this.rootResourcePath, n.Replace("\n","").Split(new char[] { '|' })[0]);
                    // Built with a literal backslash rather than join, which gives the same path
                    // on Windows. For entry EMP01 it is <root>\EMP01\database.dge.
                    spath = sdir + "\\database.dge";
                    // Entries whose folder has no database.dge are skipped entirely. No template
                    // files are replaced there and no database is opened.
                    if (!File.Exists(spath)) continue;
                    // The new templates come from the shared Templates folder under the data root,
                    // which uses short names (r., n., f.). Each one is copied to its long name
                    // inside the company's own Templates folder.
                    sharedTemplates = this.join(this.rootResourcePath, "Templates");
                    // The company Templates folder is not created here. If it is missing, each
                    // copy below finds no target, tries a plain File.Copy, fails on the missing
                    // folder, logs it and sets errors.
                    companyTemplates = this.join(sdir, "Templates");
                    //copiado de archivos de templates (tdf)
                    if (update2017)
                    {
                        // With replace on, an existing company file is first copied to its dated
                        // backup and then overwritten by the shared one. A company that lacks the
                        // file simply receives a copy with no backup.
                        copyFile(join(sharedTemplates, "r.tdf"), join(companyTemplates, "Recibo.tdf"), true);
                        copyFile(join(sharedTemplates, "r.e.tdf"), join(companyTemplates, "Recibo.e.tdf"), true);
                        copyFile(join(sharedTemplates, "r.cfdi.tdf"), join(companyTemplates, "Recibo.cfdi.tdf"), true);
                        copyFile(join(sharedTemplates, "r.cbb.tdf"), join(companyTemplates, "Recibo.cbb.tdf"), true);

                        copyFile(join(sharedTemplates, "n.tdf"), join(companyTemplates, "Nota de credito.tdf"), true);
                        copyFile(join(sharedTemplates, "n.e.tdf"), join(companyTemplates, "Nota de credito.e.tdf"), true);
                        copyFile(join(sharedTemplates, "n.cfdi.tdf"), join(companyTemplates, "Nota de credito.cfdi.tdf"), true);
                        copyFile(join(sharedTemplates, "n.cbb.tdf"), join(companyTemplates, "Nota de credito.cbb.tdf"), true);

                        copyFile(join(sharedTemplates, "f.tdf"), join(companyTemplates, "Factura.tdf"), true);
                        copyFile(join(sharedTemplates, "f.e.tdf"), join(companyTemplates, "Factura.e.tdf"), true);
                        copyFile(join(sharedTemplates, "f.e2.tdf"), join(companyTemplates, "Factura.e2.tdf"), true);
                        copyFile(join(sharedTemplates, "f.cfdi.tdf"), join(companyTemplates, "Factura.cfdi.tdf"), true);
                        copyFile(join(sharedTemplates, "f.cbb.tdf"), join(companyTemplates, "Factura.cbb.tdf"), true);
                        // Source names do not follow the target spelling. f.constructoras.cfd.tdf
                        // becomes Factura Constructoras.cfd.tdf, and r.Otros.Impuestos.cfdi.tdf
                        // becomes Recibo Otros Impuestos.cfdi.tdf, so a rename on either side has
                        // to be mirrored in this mapping.
                        copyFile(join(sharedTemplates, "f.constructoras.cfd.tdf"), join(companyTemplates, "Factura Constructoras.cfd.tdf"), true);
                        copyFile(join(sharedTemplates, "f.constructoras.cfdi.tdf"), join(companyTemplates, "Factura Constructoras.cfdi.tdf"), true);
                        copyFile(join(sharedTemplates, "f.constructoras.cbb.tdf"), join(companyTemplates, "Factura Constructoras.cbb.tdf"), true);
                        copyFile(join(sharedTemplates, "f.Conceptos.cfdi.tdf"), join(companyTemplates, "Factura Conceptos.cfdi.tdf"), true);
                        copyFile(join(sharedTemplates, "r.Otros.Impuestos.cfdi.tdf"), join(companyTemplates, "Recibo Otros Impuestos.cfdi.tdf"), true);
                    }
                    // The files are already replaced before the connection is tried. A database
                    // that cannot be opened keeps its old template records while its folder holds
                    // the new files.
                    cnn = getConnection(spath);
                    // getConnection has already logged the failure, so nothing is closed here and
                    // the loop moves to the next entry.
                    if (cnn == null) continue;
                    if (update2017)
                    {
                        // Template records are rewritten only when the user accepted. Without
                        // that, the connection is opened and closed with no changes.
                        addTemplates(cnn);
                    }
                    // Closed after each company, so at most one database file is open at a time
                    // and each is released before the next entry is read.
                    cnn.Close();
                    cnn = null;
                }
                // Returns true even if individual copies or records failed. Those failures appear
                // only in the log text.
                return true;
            }
            catch (Exception e) { msg(e.Message); return false; }
        }

        /// <summary>
        /// Adds one column, logging and returning false when the ALTER fails, for example when the
        /// column already exists.
        /// </summary>
        private bool updateDataBase2014(OleDbConnection cnn)
        {
            try
            {
                OleDbCommand ocmd = cnn.CreateCommand();
                ocmd.CommandType = CommandType.Text;
                // The table name is upper case here and mixed case in updateDataBase. Jet resolves
                // table names without regard to case, so both refer to the same table.
                ocmd.CommandText = "ALTER TABLE COMPROBANTE ADD COLUMN ut_TipoComprobante INT;";
                // execute catches provider errors itself and returns false instead of throwing,
                // and that result is discarded here. The method therefore reaches return true
                // whenever the command object could be created.
                execute(ocmd);
                return true;
            } 
            catch (Exception e) { msg(e.Message); return false; }
        }

        /// <summary>
        /// Applies each schema change as its own statement and continues after any failure.
        /// Rerunning on an already updated database only logs "already exists" errors.
        /// </summary>
        private bool updateDataBase(OleDbConnection cnn)
        {
            try
            {
                // One command object is reused for every statement, and only CommandText changes.
                // All statements run on the same connection, one after another, with no
                // transaction around them.
                OleDbCommand ocmd = cnn.CreateCommand();
                ocmd.CommandType = CommandType.Text;
                ocmd.CommandText = "ALTER TABLE Comprobante ADD IEPS Currency";
                // Existing rows are set to 0 only when the column was just added by this run. On a
                // later run the ALTER fails and existing values are left alone.
                if (execute(ocmd))
                {
                    // isnull here is the Jet IsNull function, true for rows with no value. For
                    // example, a row whose new IEPS is empty becomes 0, so template expressions
                    // that add IEPS stay numeric.
                    ocmd.CommandText = "UPDATE Comprobante SET IEPS=0 WHERE isnull(IEPS)";
                    execute(ocmd);
                }
                // Same pattern as IEPS: the default of 0 is written only when this run added the
                // ISH column.
                ocmd.CommandText = "ALTER TABLE Comprobante ADD ISH Currency";
                if (execute(ocmd))
                {
                    ocmd.CommandText = "UPDATE Comprobante SET ISH=0 WHERE isnull(ISH)";
                    execute(ocmd);
                }
                //agrega registro de backup de la info del emisor
                ocmd.CommandText = "ALTER TABLE ut_CFDInfo ADD COLUMN uf_PFX MEMO;";
                // The result is not checked. Later statements run whether or not uf_PFX was added.
                execute(ocmd);
                //anterior 12 junio
                ocmd.CommandText = "ALTER TABLE BlockDocumentos ADD COLUMN uf_CFDI_Info INT;";
                execute(ocmd);
                // Needs the uf_CFDI_Info column added just above. If that ALTER failed because the
                // column exists, this constraint is still attempted.
                ocmd.CommandText = "ALTER TABLE BlockDocumentos ADD CONSTRAINT RBlockD_CFDInfoSys_PK FOREIGN KEY (uf_CFDI_Info) REFERENCES ut_CFDInfo(Sys_PK);";
                execute(ocmd);
                //anterior a 30 may 2012
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_CFDI_Info INT;";
                // ut_CFD gets its own uf_CFDI_Info column. No constraint is created for it here,
                // unlike the BlockDocumentos column above.
                execute(ocmd);
                //anterior a 18 may 2012
                ocmd.CommandText = "CREATE TABLE ut_FoliosCBB (Sys_PK AUTOINCREMENT, CONSTRAINT IDX_ut_FoliosCBB_PK PRIMARY KEY(Sys_PK), Sys_TimeStamp DATETIME  NOT NULL , Sys_GUID VARCHAR(32) NOT NULL  UNIQUE , Sys_DTCreated DATETIME , Sys_User VARCHAR(5), Sys_LastUser VARCHAR(5), Sys_Exported BIT , Sys_DTExported DATETIME , Sys_Info VARCHAR(32),uf_FolioInicial INT NOT NULL , uf_FolioFinal INT NOT NULL , uf_CBB OLEOBJECT, uf_BlockDoc INT NOT NULL, uf_NumAprobacion INT NOT NULL, uf_Serie VARCHAR(10));";
                // Creates the table that the CBB templates join on uf_BlockDoc and filter by
                // uf_FolioInicial and uf_FolioFinal. On a database that already has it, the
                // statement fails and is logged, and the constraint below is still attempted.
                execute(ocmd);
                // Must follow the CREATE TABLE for ut_FoliosCBB, because the constraint needs that
                // table.
                ocmd.CommandText = "ALTER TABLE ut_FoliosCBB ADD CONSTRAINT uf_BlockDoc_ut_FoliosCBB FOREIGN KEY  (uf_BlockDoc ) REFERENCES BlockDocumentos(Sys_PK);";
                execute(ocmd);
                // These ut_CFD columns are added one statement at a time. Each column that already
                // exists produces its own logged error, while the missing ones are still added.
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_Tipo INT;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_CanceladoSAT INT;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_CadenaOriginalSAT MEMO;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_SelloDigitalSAT MEMO;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_FolioSAT VARCHAR(50);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_NoCertificadoSAT VARCHAR(20);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_FechaHoraCerSAT DATETIME;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD COLUMN uf_CBB OLEOBJECT;";
                execute(ocmd);
                // Only rows where uf_Tipo is still NULL are defaulted, so values set by the
                // application are kept.
                ocmd.CommandText = "UPDATE ut_CFD SET uf_Tipo=2,uf_CanceladoSAT=0 WHERE ISNULL(uf_Tipo);";
                execute(ocmd);
                //anterior a 11 de ago CBB
                ocmd.CommandText = "ALTER TABLE ut_FoliosCBB ADD COLUMN uf_FechaAprobacion DATETIME;";
                // On a first run, this needs ut_FoliosCBB from the CREATE TABLE above. The CBB
                // header queries return this column as uf_FechaAprobacion.
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Emisor ADD COLUMN uf_Logo OLEOBJECT";
                // Returned by every Emisor query in addTemplates as Logo.
                execute(ocmd);
                ocmd.CommandText = "CREATE TABLE OtrosImpuestosLocales (Sys_PK AUTOINCREMENT, CONSTRAINT IDX_OtrosImpuestosLocales_PK PRIMARY KEY(Sys_PK), Nombre MEMO NOT NULL,Tasa DOUBLE NOT NULL,Importe DOUBLE NOT NULL,FK_Comprobante INT NOT NULL);";
                // FK_Comprobante has no foreign key constraint. The template queries link it to
                // Comprobante.Sys_PK only by value.
                execute(ocmd);
                // Splits local taxes by sign. For example, rows with Importe +3 and -5 give
                // ImpLocalTraslados 3 and ImpLocalRetenciones 5. The print queries depend on this
                // view existing.
                ocmd.CommandText = "CREATE VIEW qrySumOtrosImpuestosLocales AS SELECT FK_Comprobante,SUM(iif(Importe>0,0,Importe*-1)) AS ImpLocalRetenciones,SUM(iif(Importe>0,Importe,0)) AS ImpLocalTraslados FROM OtrosImpuestosLocales GROUP BY FK_Comprobante;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE ut_CFD ADD uf_ackCancelacion_SAT MEMO;";
                execute(ocmd);
                // NOT NULL on a new column may be refused by Jet when the table already has rows.
                // The failure is only logged.
                ocmd.CommandText = "ALTER TABLE Comprobante ADD COLUMN uregis DATETIME NOT NULL";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD uf_ackCancelacion_SAT MEMO;";
                // The same uf_ackCancelacion_SAT column name is added to Comprobante here and to
                // ut_CFD above. Each table keeps its own value.
                execute(ocmd);

                ocmd.CommandText = "CREATE TABLE Divisa(Sys_PK AUTOINCREMENT, CONSTRAINT IDxDivisaSysPK PRIMARY KEY(Sys_PK), Sys_TimeStamp DATETIME NOT NULL, Codigo VARCHAR(10) NOT NULL UNIQUE, Descripcion VARCHAR(50) NOT NULL, TipoCambio Double NOT NULL);";
                // Divisa must exist before the insert and the foreign key below. Codigo is unique,
                // so the MXN row can be inserted only once.
                execute(ocmd);
                // The default currency gets fixed key 1, which the UPDATE below assigns to
                // documents with no currency. The insert fails harmlessly when key 1 or code MXN
                // already exists.
                ocmd.CommandText = "INSERT INTO Divisa(Sys_PK,Sys_TimeStamp,Codigo,Descripcion,TipoCambio) VALUES(1,'2012-01-01 09:00:00','MXN','Pesos Mexicanos',1);";
                execute(ocmd);

                ocmd.CommandText = "ALTER TABLE Comprobante ADD TipoCambio Double;";
                // TipoCambio is added without a default. Only IDivisa is filled for existing rows
                // further down, so TipoCambio stays empty on older documents.
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD IDivisa INT;";
                execute(ocmd);
                // Needs both the Divisa table and the IDivisa column created above.
                ocmd.CommandText = "ALTER TABLE Comprobante ADD CONSTRAINT ComprobanteIDivisa_DivisaSysPK FOREIGN KEY(IDivisa) REFERENCES Divisa(Sys_PK);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD FechaPago DATETIME;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD FechaCancelacion DATETIME;";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD TipoRecibo INT;";
                execute(ocmd);
                // Read only by the receipt layouts, where a NULL or blank value prints no property
                // account line.
                ocmd.CommandText = "ALTER TABLE Comprobante ADD NumeroCuentaPredial MEMO;";
                execute(ocmd);
                // The XML columns added here are the ones the template queries expose as
                // FormaPago, CondicionesPago and metodoPago, and, inside NumeroCuenta, the account
                // number.
                ocmd.CommandText = "ALTER TABLE Comprobante ADD XMLFormaPago VARCHAR(255);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD XMLCondicionesPago VARCHAR(255);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD XMLMetodoPago VARCHAR(255);";
                execute(ocmd);
                ocmd.CommandText = "ALTER TABLE Comprobante ADD XMLNumeroCuentaPago VARCHAR(100);";
                execute(ocmd);
                // Runs after the default currency row is inserted, so the value 1 refers to an
                // existing Divisa row.
                ocmd.CommandText = "UPDATE Comprobante SET IDivisa=1 WHERE ISNULL(IDivisa);";
                execute(ocmd);

                /*anterior 17 enero 2013 nueva tabla para regimen de los emisores*/
                ocmd.CommandText = "CREATE TABLE RegimenEmisor(Sys_PK AUTOINCREMENT, CONSTRAINT IDXRegimenEmisorSysPK PRIMARY KEY(Sys_PK), Regimen MEMO NOT NULL UNIQUE, Notas MEMO);";
                // Regimen is unique, so each text appears once. The regimen query registered for
                // every template reads all rows of this table with no filter.
                execute(ocmd);
                
                // Reached even when every statement failed, because execute never throws. False
                // comes only from an exception outside execute.
                return true;
            }
            catch (Exception e) { msg(e.Message); return false; }
        }

        /// <summary>
        /// Inserts or updates each print template record by its Nombre, with its named queries. A
        /// failed template is skipped, and the others are still processed.
        /// </summary>
        private bool addTemplates(OleDbConnection cnn)
        {
            Plantilla p;
            DPlantilla dp;
            try
            {
                // One Plantilla object serves every template in turn. The whole method is one try
                // block, so an exception from Plantilla stops all later templates, while a false
                // from update only skips that template's queries.
                p = new Plantilla();
                // Uses the caller's open connection and never closes it. updateSystem closes it
                // after this method returns.
                p.connection = cnn;
                // The record is reset before each lookup so that, when load finds nothing, a fresh
                // record is created instead of changing the previous template.
                p.addNew();
                //Factura
                if (!p.load("Nombre='Factura.cfdi'")) p.addNew();
                // $TemplatePath$ stays literal in the database and is left for the reader of
                // Archivo to replace. The file name must match the one copied into Templates by
                // updateSystem.
                p.Archivo = "$TemplatePath$\\Factura.cfdi.tdf";
                // Nombre must match the text in the load filter above, or the next run would not
                // find this record and would add another. The same pairing holds for every
                // template below.
                p.Nombre = "Factura.cfdi";
                // Detail queries are written only when the header record was saved, because they
                // need its sys_PK.
                if (p.update())
                {
                    // The Totales column is net of withholdings and local taxes. For example,
                    // Subtotal 1000, Descuentos 100, Impuesto1 144, RetencionISR 10, RetencionIVA
                    // 20, local withholding 5 and local transfer 3 give 900+144-10-20-5+3 = 1012.
                    // The separate Total column ignores withholdings, giving
                    // 900+Impuesto1+Impuesto2.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Pais.Nombre AS Pais,Comprobante.RetencionISR,Comprobante.RetencionIVA, (Comprobante.Subtotal- Comprobante.Descuentos+Comprobante.Impuesto1-Comprobante.RetencionISR-Comprobante.RetencionIVA- iif(isnull(qrysumotrosimpuestoslocales.ImpLocalRetenciones),0,qrysumotrosimpuestoslocales.ImpLocalRetenciones) +iif(isnull(qrysumotrosimpuestoslocales.ImpLocalTraslados),0,qrysumotrosimpuestoslocales.ImpLocalTraslados)) AS Totales,(Comprobante.Subtotal-Comprobante.Descuentos) AS SubTotal2,Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'', Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.CPostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Factura Cancelada****','') as Status FROM ((EdoProv inner JOIN (Ciudad inner JOIN (Domicilio inner JOIN (Cliente inner JOIN ((Comprobante Inner JOIN (blockdocumentos inner JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) Left JOIN ut_CFD ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) Inner Join Pais ON EdoProv.IPais=Pais.Sys_PK ) Left Join qrysumotrosimpuestoslocales ON Comprobante.sys_PK=qrysumotrosimpuestoslocales.FK_Comprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Detail lines are ordered by product description, and Importe is recomputed
                    // as Cantidad*Precio. For example, 3 × 12.50 gives 37.50, regardless of stored
                    // line totals.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    // No WHERE clause. Every Emisor with a complete chain of address, city, state
                    // and country produces a row, and one with a missing link produces none,
                    // because all joins are INNER.
                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    // The expedition address is Emisor row 1's fiscal address when
                    // DFiscalComoDExpedicion is true, otherwise its DomicilioExpedicion. Only the
                    // Emisor with Sys_PK=1 is ever read.
                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    // Returns every row of RegimenEmisor, so a company with several regimes gets
                    // one line per regime.
                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Factura constructoras    
                p.addNew();
                if (!p.load("Nombre='Factura Constructoras.cfdi'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura Constructoras.cfdi.tdf";
                p.Nombre = "Factura Constructoras.cfdi";
                // Unlike Factura.cfdi, this Cliente query has no Pais join and does not return the
                // country, and it returns Comprobante.IEPS as its own column. It also registers
                // the two local tax queries that Factura.cfdi lacks.
                if (p.update())
                {
                    // This variant adds IEPS to the subtotal and both totals. For example,
                    // Subtotal 1000, IEPS 80, Descuentos 100 give SubTotal2 980. A NULL IEPS would
                    // make those columns NULL, which the ALTER plus UPDATE to 0 in updateDataBase
                    // avoids.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.RetencionISR,Comprobante.RetencionIVA, (Comprobante.Subtotal + Comprobante.IEPS - Comprobante.Descuentos+Comprobante.Impuesto1-Comprobante.RetencionISR-Comprobante.RetencionIVA-iif(isnull(qrysumotrosimpuestoslocales.ImpLocalRetenciones),0,qrysumotrosimpuestoslocales.ImpLocalRetenciones)+iif(isnull(qrysumotrosimpuestoslocales.ImpLocalTraslados),0,qrysumotrosimpuestoslocales.ImpLocalTraslados)) AS Totales,(Comprobante.Subtotal + Comprobante.IEPS -Comprobante.Descuentos) AS SubTotal2,Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, (Comprobante.Subtotal) as Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal + Comprobante.IEPS - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.CPostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Factura Cancelada****','') as Status, Comprobante.IEPS FROM (EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN ((Comprobante INNER JOIN (blockdocumentos INNER JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) LEFT JOIN ut_CFD  ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) Left Join qrysumotrosimpuestoslocales ON Comprobante.sys_PK=qrysumotrosimpuestoslocales.FK_Comprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Identical to the Factura.cfdi detail query. Each template stores its own
                    // copy of the SQL, so a change has to be made in every block that uses it.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    // Same issuer query as Factura.cfdi, without the Leyenda column that the CBB
                    // templates add.
                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    // Only the Emisor with Sys_PK=1 supplies the expedition address, whichever
                    // document is printed.
                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");

                    // Withholdings are stored as negative Importe and shown positive. A row with
                    // Tasa 3, Nombre "ISN", Importe -45 prints "3% ISN" and 45. Rows with Importe
                    // 0 match neither this query nor the transfer query.
                    addDTemplate(p.connection, p.sys_PK, "RetImpuestosLocales","Select (Tasa&'% '&Nombre) AS Nombre, (Importe*-1) AS Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe<0");

                    // Transfers are the rows with positive Importe, matching how the
                    // qrySumOtrosImpuestosLocales view splits them.
                    addDTemplate(p.connection, p.sys_PK, "trasImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe>0");
                }
                //Factura concepto detallado constructoras    
                p.addNew();
                if (!p.load("Nombre='Factura Conceptos.cfdi'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura Conceptos.cfdi.tdf";
                p.Nombre = "Factura Conceptos.cfdi";
                // Totals in this variant add Impuesto1 and Impuesto2 with no withholdings. For
                // example, Subtotal 1000, Descuentos 100, Impuesto1 144 and Impuesto2 0 give Total
                // 1044.
                if (p.update())
                {
                    // Unlike the other CFDI variants, this query has no local-tax join. It also
                    // exposes the document key as Pkcomprobante, so the layout can run its own
                    // lookups.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.Sys_PK as Pkcomprobante, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Factura Cancelada****','') as Status FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN ((Comprobante INNER JOIN (blockdocumentos INNER JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) LEFT JOIN ut_CFD  ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Invoice details filter Documento=1. The credit-note blocks below use 2 and
                    // the receipt blocks use 3.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");

                    // The local tax lines are registered here even though this Cliente query's
                    // totals leave them out, so the layout can still list them separately.
                    addDTemplate(p.connection, p.sys_PK, "RetImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, (Importe*-1) AS Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe<0");

                    addDTemplate(p.connection, p.sys_PK, "trasImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe>0");
                }
                //Recibo Otros impuestos    
                p.addNew();
                if (!p.load("Nombre='Recibo Otros Impuestos.cfdi'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Recibo Otros Impuestos.cfdi.tdf";
                p.Nombre = "Recibo Otros Impuestos.cfdi";
                // Recibo Otros Impuestos.cfdi filters Documento=3 and, unlike Recibo.cfdi, also
                // registers the local tax line queries.
                if (p.update())
                {
                    // The LEFT JOIN to the local tax view sits innermost here, but the NULL-to-0
                    // handling is the same. The property account line is empty when
                    // NumeroCuentaPredial is NULL or only spaces. Total is
                    // Subtotal-Descuentos+Impuesto1-RetencionISR-RetencionIVA plus local transfers
                    // minus local withholdings.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT IIF(trim( iif(isnull(Comprobante.NumeroCuentapredial),'',Comprobante.NumeroCuentapredial))='', '','Numero de Cuenta Predial:'+Comprobante.NumeroCuentapredial) AS NumeroCuentaPredial, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago AS metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, (Comprobante.Subtotal-Comprobante.Descuentos) AS Importe, Comprobante.Descuentos, Comprobante.RetencionISR AS RISR, Comprobante.RetencionIVA, Comprobante.Impuesto1 AS IVA, (Comprobante.Subtotal-Comprobante.Descuentos+Comprobante.Impuesto1) AS Subtotal, ((Comprobante.Subtotal-Comprobante.Descuentos + Comprobante.Impuesto1)-(Comprobante.RetencionISR+Comprobante.RetencionIVA) + IIF(ISNULL(qrySumOtrosImpuestosLocales.ImpLocalTraslados),0,qrySumOtrosImpuestosLocales.ImpLocalTraslados) - IIF(ISNULL(qrySumOtrosImpuestosLocales.ImpLocalRetenciones),0,qrySumOtrosImpuestosLocales.ImpLocalRetenciones)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.CPostal, Ciudad.Nombre, EdoProv.Nombre, Comprobante.FechaHora, ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Recibo Cancelado****','') as Status FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN (((Comprobante LEFT JOIN qrySumOtrosImpuestosLocales ON Comprobante.Sys_PK = qrySumOtrosImpuestosLocales.FK_Comprobante) INNER JOIN (blockdocumentos INNER JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) LEFT JOIN ut_CFD ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.ICiudad)  ON  EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Receipt detail queries have no ORDER BY, so lines come back in whatever
                    // order Jet returns them. The invoice and credit-note details are sorted by
                    // description.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK=@pPrimaryKey;");

                    // Receipts use the same issuer query as the CFDI invoices, with no legend
                    // column.
                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");
                    
                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");

                    addDTemplate(p.connection, p.sys_PK, "RetImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, (Importe*-1) AS Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe<0");

                    addDTemplate(p.connection, p.sys_PK, "trasImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe>0");
                }
                //Nota de credito
                p.addNew();
                if (!p.load("Nombre='Nota de credito.cfdi'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Nota de credito.cfdi.tdf";
                p.Nombre = "Nota de credito.cfdi";
                if (p.update())
                {

                    // Credit-note totals are Subtotal minus Descuentos plus Impuesto1 and
                    // Impuesto2, with no withholdings or local taxes. For example, 500 - 0 + 80 +
                    // 0 gives 580. The cancellation marker names a credit note instead of an
                    // invoice.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.CPostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Nota de Crédito Cancelada****','') as Status FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN ((Comprobante INNER JOIN (blockdocumentos INNER JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) LEFT JOIN ut_CFD  ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Sorted by product description like the invoice details, and filtered to
                    // Documento=2.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Recibo
                p.addNew();
                if (!p.load("Nombre='Recibo.cfdi'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Recibo.cfdi.tdf";
                p.Nombre = "Recibo.cfdi";
                if (p.update())
                {
                    // Same totals as the receipt above, but without local taxes. For example,
                    // 1000-0+160-100-106.67 gives 953.33.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT IIF(trim( iif(isnull(Comprobante.NumeroCuentapredial),'',Comprobante.NumeroCuentapredial))='', '','Numero de Cuenta Predial:'+Comprobante.NumeroCuentapredial) AS NumeroCuentaPredial, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago AS metodoPago,iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, (BlockDocumentos.Serie &  Format(Comprobante.Folio,""#000000"")) as Folio, (Comprobante.Subtotal-Comprobante.Descuentos) AS Importe, Comprobante.Descuentos, Comprobante.RetencionISR AS RISR, Comprobante.RetencionIVA, Comprobante.Impuesto1 AS IVA, (Comprobante.Subtotal-Comprobante.Descuentos+Comprobante.Impuesto1) AS Subtotal, ((Comprobante.Subtotal-Comprobante.Descuentos + Comprobante.Impuesto1)-(Comprobante.RetencionISR+Comprobante.RetencionIVA)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.CPostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_CFD.uf_FolioSAT AS FolioSAT, ut_CFD.uf_NoCertificadoSAT AS CertificadoSAT, ut_CFD.uf_FechaHoraCerSAT AS FechaHoraCerSAT, ut_CFD.uf_SelloDigitalSAT AS SelloDigitalSAT, ut_CFD.uf_CadenaOriginalSAT AS CadenaOriginalSAT, ut_CFD.uf_CBB AS ImgCBB, ut_CFD.uf_SelloDigital AS SelloDigital, ut_CFDinfo.uf_noCertificado AS CertificadoEmisor, Comprobante.Notas, iif(Comprobante.Status=99,'****Recibo Cancelado****','') as Status FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN ((Comprobante INNER JOIN (blockdocumentos INNER JOIN ut_CFDinfo ON blockdocumentos.uf_CFDI_info=ut_CFDinfo.Sys_PK) ON Comprobante.block=blockdocumentos.Sys_PK) LEFT JOIN ut_CFD ON Comprobante.Sys_PK=ut_CFD.uf_IVenta) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Same query as the Recibo Otros Impuestos.cfdi detail: unsorted and filtered
                    // to Documento=3.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK=@pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //FActura CBB
                p.addNew();
                if (!p.load("Nombre='Factura.cbb'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura.cbb.tdf";
                p.Nombre = "Factura.cbb";
                // CBB layouts return the raw Comprobante.Folio as FolioSAT and take the serie from
                // ut_FoliosCBB, instead of BlockDocumentos.Serie plus Format(Folio,"#000000") as
                // in the .cfdi layouts. For example, folio 42 is returned as 42 here and as the
                // serie followed by 000042 in Factura.cfdi. If two ranges of the same block both
                // contain a folio, the header query returns one row per range.
                if (p.update())
                {
                    // The CBB queries join ut_FoliosCBB through the document block. The row
                    // appears only when Folio lies in uf_FolioInicial..uf_FolioFinal, both ends
                    // included, so a folio outside every registered range prints no header.
                    // Address tables use LEFT JOIN here, so a client without a full address still
                    // yields a row.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,ut_FoliosCBB.uf_FechaAprobacion,Comprobante.Folio AS FolioSAT,ut_FoliosCBB.uf_Serie AS SerieSAT, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_FoliosCBB.uf_NumAprobacion AS noAprobacion,ut_FoliosCBB.uf_CBB FROM (((((Cliente INNER JOIN (Comprobante INNER JOIN (BlockDocumentos INNER JOIN ut_FoliosCBB ON BlockDocumentos.Sys_PK=ut_FoliosCBB.uf_BlockDoc) ON Comprobante.Block=BlockDocumentos.Sys_PK) ON Cliente.Sys_PK = Comprobante.Cliente) left join domicilio on cliente.domicilio1=domicilio.sys_pk) left join ciudad on domicilio.iciudad=ciudad.sys_pk) left join edoprov on ciudad.estado=edoprov.sys_pk) left join pais on edoprov.ipais=pais.sys_pk) WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey AND (Comprobante.Folio>=ut_FoliosCBB.uf_FolioInicial AND Comprobante.Folio<=ut_FoliosCBB.uf_FolioFinal);");

                    // The CBB invoice detail query does not touch ut_FoliosCBB, so lines are
                    // returned even when the header finds no matching folio range.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    // The legend depends only on the length of the issuer's RFC: 12 characters
                    // gives the first text, any other length the second.
                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre, IIF(len(Emisor.RFC)=12,'Contribuyente de Régimen de Transparencia','Efectos fiscales al pago') AS Leyenda FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Factura CBB constructoras
                p.addNew();
                if (!p.load("Nombre='Factura Constructoras.cbb'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura Constructoras.cbb.tdf";
                p.Nombre = "Factura Constructoras.cbb";
                // This CBB invoice adds local taxes. Totales subtracts local withholdings and adds
                // local transfers, while Total keeps only Impuesto1 and Impuesto2. For example,
                // Subtotal 1000, Descuentos 0, Impuesto1 160, no retentions, local withholding 5
                // and local transfer 3 give Totales 1158 and Total 1160.
                if (p.update())
                {
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.RetencionISR,Comprobante.RetencionIVA,(Comprobante.Subtotal- Comprobante.Descuentos+Comprobante.Impuesto1-Comprobante.RetencionISR-Comprobante.RetencionIVA-iif(isnull(qrysumotrosimpuestoslocales.ImpLocalRetenciones),0,qrysumotrosimpuestoslocales.ImpLocalRetenciones)+iif(isnull(qrysumotrosimpuestoslocales.ImpLocalTraslados),0,qrysumotrosimpuestoslocales.ImpLocalTraslados)) AS Totales,(Comprobante.Subtotal-Comprobante.Descuentos) AS SubTotal2, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,ut_FoliosCBB.uf_FechaAprobacion,Comprobante.Folio AS FolioSAT,ut_FoliosCBB.uf_Serie AS SerieSAT, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_FoliosCBB.uf_NumAprobacion AS noAprobacion,ut_FoliosCBB.uf_CBB FROM (((((Cliente INNER JOIN (Comprobante INNER JOIN (BlockDocumentos INNER JOIN ut_FoliosCBB ON BlockDocumentos.Sys_PK=ut_FoliosCBB.uf_BlockDoc) ON Comprobante.Block=BlockDocumentos.Sys_PK) ON Cliente.Sys_PK = Comprobante.Cliente) left join domicilio on cliente.domicilio1=domicilio.sys_pk) left join ciudad on domicilio.iciudad=ciudad.sys_pk) left join edoprov on ciudad.estado=edoprov.sys_pk) left join pais on edoprov.ipais=pais.sys_pk) Left Join qrysumotrosimpuestoslocales ON Comprobante.sys_PK=qrysumotrosimpuestoslocales.FK_Comprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey AND (Comprobante.Folio>=ut_FoliosCBB.uf_FolioInicial AND Comprobante.Folio<=ut_FoliosCBB.uf_FolioFinal);");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    // Includes the Leyenda column chosen by RFC length, as in Factura.cbb.
                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre, IIF(len(Emisor.RFC)=12,'Contribuyente de Régimen de Transparencia','Efectos fiscales al pago') AS Leyenda FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");

                    addDTemplate(p.connection, p.sys_PK, "RetImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, (Importe*-1) AS Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe<0");

                    addDTemplate(p.connection, p.sys_PK, "trasImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe>0");
                }
                //Nota de credito CBB
                p.addNew();
                if (!p.load("Nombre='Nota de credito.cbb'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Nota de credito.cbb.tdf";
                p.Nombre = "Nota de credito.cbb";
                // Credit-note CBB header: Documento=2 with the same inclusive folio-range
                // condition as the invoice variant, and no local tax queries.
                if (p.update())
                {
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,ut_FoliosCBB.uf_FechaAprobacion,Comprobante.Folio AS FolioSAT,ut_FoliosCBB.uf_Serie AS SerieSAT, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_FoliosCBB.uf_NumAprobacion AS noAprobacion,ut_FoliosCBB.uf_CBB FROM (((((Cliente INNER JOIN (Comprobante INNER JOIN (BlockDocumentos INNER JOIN ut_FoliosCBB ON BlockDocumentos.Sys_PK=ut_FoliosCBB.uf_BlockDoc) ON Comprobante.Block=BlockDocumentos.Sys_PK) ON Cliente.Sys_PK = Comprobante.Cliente) left join domicilio on cliente.domicilio1=domicilio.sys_pk) left join ciudad on domicilio.iciudad=ciudad.sys_pk) left join edoprov on ciudad.estado=edoprov.sys_pk) left join pais on edoprov.ipais=pais.sys_pk) WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK = @pPrimaryKey AND (Comprobante.Folio>=ut_FoliosCBB.uf_FolioInicial AND Comprobante.Folio<=ut_FoliosCBB.uf_FolioFinal)");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre, IIF(len(Emisor.RFC)=12,'Contribuyente de Régimen de Transparencia','Efectos fiscales al pago') AS Leyenda FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Recibo CBB
                p.addNew();
                if (!p.load("Nombre='Recibo.cbb'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Recibo.cbb.tdf";
                p.Nombre = "Recibo.cbb";
                // Receipt CBB: totals match Recibo.cfdi, the folio and serie come from the range
                // table, and detail lines stay unsorted.
                if (p.update())
                {
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT IIF(trim( iif(isnull(Comprobante.NumeroCuentapredial),'',Comprobante.NumeroCuentapredial))='', '','Numero de Cuenta Predial:'+Comprobante.NumeroCuentapredial) AS NumeroCuentaPredial, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,ut_FoliosCBB.uf_FechaAprobacion,Comprobante.Folio AS FolioSAT,ut_FoliosCBB.uf_Serie AS SerieSAT, (Comprobante.Subtotal-Comprobante.Descuentos) AS Importe, Comprobante.Descuentos, Comprobante.RetencionISR AS RISR, Comprobante.RetencionIVA, Comprobante.Impuesto1 AS IVA, (Comprobante.Subtotal-Comprobante.Descuentos+Comprobante.Impuesto1) AS Subtotal, ((Comprobante.Subtotal-Comprobante.Descuentos + Comprobante.Impuesto1)-(Comprobante.RetencionISR+Comprobante.RetencionIVA)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora,ut_FoliosCBB.uf_NumAprobacion AS noAprobacion,ut_FoliosCBB.uf_CBB FROM (((((Cliente INNER JOIN (Comprobante INNER JOIN (BlockDocumentos INNER JOIN ut_FoliosCBB ON BlockDocumentos.Sys_PK=ut_FoliosCBB.uf_BlockDoc) ON Comprobante.Block=BlockDocumentos.Sys_PK) ON Cliente.Sys_PK = Comprobante.Cliente) left join domicilio on cliente.domicilio1=domicilio.sys_pk) left join ciudad on domicilio.iciudad=ciudad.sys_pk) left join edoprov on ciudad.estado=edoprov.sys_pk) left join pais on edoprov.ipais=pais.sys_pk) WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK = @pPrimaryKey AND (Comprobante.Folio>=ut_FoliosCBB.uf_FolioInicial AND Comprobante.Folio<=ut_FoliosCBB.uf_FolioFinal)");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK=@pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre, IIF(len(Emisor.RFC)=12,'Contribuyente de Régimen de Transparencia','Efectos fiscales al pago') AS Leyenda FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Factura E
                p.addNew();
                if (!p.load("Nombre='Factura.e'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura.e.tdf";
                p.Nombre = "Factura.e";
                if (p.update())
                {
                    // The address chain uses INNER JOIN, so a client missing any address link
                    // gives no row. ut_CFD, ut_CFDFolio and ut_CFDInfo are LEFT JOINed, so a
                    // document not yet sealed still prints with empty seal fields.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, Comprobante.Folio, ut_CFDFolio.uf_Serie,ut_cfd.uf_cadenaoriginal, ut_cfd.uf_SelloDigital, ut_cfdfolio.uf_anoaprobacion, ut_cfdfolio.uf_noaprobacion, ut_cfdinfo.uf_nocertificado, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora From ((((((EdoProv Inner Join Ciudad ON EdoProv.Sys_PK=Ciudad.Estado) Inner Join Domicilio ON Ciudad.Sys_PK = Domicilio.Iciudad) Inner Join Cliente ON Domicilio.Sys_PK = Cliente.Domicilio1) Inner Join Comprobante ON Cliente.Sys_PK = Comprobante.Cliente) Left Join Ut_Cfd ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) Left Join ut_CFDFolio ON ut_CFD.uf_CFDFolio=ut_CFDFolio.Sys_PK) Left Join ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // The detail query does not join ut_CFD, so lines are returned whether or not
                    // the document has a seal record.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Factura E2
                p.addNew();
                if (!p.load("Nombre='Factura.e2'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura.e2.tdf";
                p.Nombre = "Factura.e2";
                if (p.update())
                {
                    // Here ut_CFD and its folio data are INNER JOINed, so only documents with a
                    // ut_CFD row linked to a folio and certificate print. Total adds IEPS and ISH
                    // and subtracts both withholdings. For example, 900+144+80+20-10-20 gives
                    // 1114.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago, Comprobante.Folio, ut_CFDFolio.uf_Serie,ut_cfd.uf_cadenaoriginal, ut_cfd.uf_SelloDigital, ut_cfdfolio.uf_anoaprobacion, ut_cfdfolio.uf_noaprobacion, ut_cfdinfo.uf_nocertificado, Comprobante.Subtotal, Comprobante.Descuentos,Comprobante.IEPS,Comprobante.ISH,Comprobante.RetencionISR,Comprobante.RetencionIVA, (Comprobante.Impuesto1) AS IVA, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.IEPS+Comprobante.ISH-Comprobante.RetencionISR-Comprobante.RetencionIVA)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN (Comprobante INNER JOIN (ut_CFD INNER JOIN (ut_CFDFolio INNER JOIN ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK) ON ut_CFD.uf_CFDFolio=ut_CFDFolio.Sys_PK) ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Factura E COnstructoras
                p.addNew();
                if (!p.load("Nombre='Factura Constructoras.cfd'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Factura Constructoras.cfd.tdf";
                p.Nombre = "Factura Constructoras.cfd";
                if (p.update())
                {
                    // Totales covers local taxes but not IEPS or ISH. Total covers IEPS and ISH
                    // but not local taxes. Both are exposed and the layout picks which to print.
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT (Comprobante.Subtotal- Comprobante.Descuentos+Comprobante.Impuesto1-Comprobante.RetencionISR-Comprobante.RetencionIVA-iif(isnull(qrysumotrosimpuestoslocales.ImpLocalRetenciones),0,qrysumotrosimpuestoslocales.ImpLocalRetenciones)+iif(isnull(qrysumotrosimpuestoslocales.ImpLocalTraslados),0,qrysumotrosimpuestoslocales.ImpLocalTraslados)) AS Totales,(Comprobante.Subtotal-Comprobante.Descuentos) AS SubTotal2, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,Comprobante.Folio, ut_CFDFolio.uf_Serie,ut_cfd.uf_cadenaoriginal, ut_cfd.uf_SelloDigital, ut_cfdfolio.uf_anoaprobacion, ut_cfdfolio.uf_noaprobacion, ut_cfdinfo.uf_nocertificado, Comprobante.Subtotal, Comprobante.Descuentos,Comprobante.IEPS,Comprobante.ISH,Comprobante.RetencionISR,Comprobante.RetencionIVA, (Comprobante.Impuesto1) AS IVA, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.IEPS+Comprobante.ISH-Comprobante.RetencionISR-Comprobante.RetencionIVA)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora FROM (EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN (Comprobante INNER JOIN (ut_CFD INNER JOIN (ut_CFDFolio INNER JOIN ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK) ON ut_CFD.uf_CFDFolio=ut_CFDFolio.Sys_PK) ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON EdoProv.Sys_PK=Ciudad.Estado) Left Join qrysumotrosimpuestoslocales ON Comprobante.sys_PK=qrysumotrosimpuestoslocales.FK_Comprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=1 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");

                    addDTemplate(p.connection, p.sys_PK, "RetImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, (Importe*-1) AS Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe<0");

                    addDTemplate(p.connection, p.sys_PK, "trasImpuestosLocales", "Select (Tasa&'% '&Nombre) AS Nombre, Importe From OtrosImpuestosLocales Where FK_Comprobante=@pPrimaryKey AND Importe>0");
                }
                //Recibo E
                p.addNew();
                if (!p.load("Nombre='Recibo.e'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Recibo.e.tdf";
                p.Nombre = "Recibo.e";
                // Like Factura.e2, this receipt query INNER JOINs ut_CFD, ut_CFDFolio and
                // ut_CFDInfo, so a receipt without a complete seal chain produces no header row.
                // Totals match Recibo.cfdi, without local taxes.
                if (p.update())
                {
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT  IIF(trim( iif(isnull(Comprobante.NumeroCuentapredial),'',Comprobante.NumeroCuentapredial))='', '','Numero de Cuenta Predial:'+Comprobante.NumeroCuentapredial) AS NumeroCuentaPredial, Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,Comprobante.Folio, ut_CFDFolio.uf_Serie,ut_cfd.uf_cadenaoriginal, ut_cfd.uf_SelloDigital, ut_cfdfolio.uf_anoaprobacion, ut_cfdfolio.uf_noaprobacion, ut_cfdinfo.uf_nocertificado, (Comprobante.Subtotal-Comprobante.Descuentos) AS Importe, Comprobante.Descuentos, Comprobante.RetencionISR AS RISR, Comprobante.RetencionIVA, Comprobante.Impuesto1 AS IVA, (Comprobante.Subtotal-Comprobante.Descuentos+Comprobante.Impuesto1) AS Subtotal, ((Comprobante.Subtotal-Comprobante.Descuentos + Comprobante.Impuesto1)-(Comprobante.RetencionISR+Comprobante.RetencionIVA)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN (Comprobante INNER JOIN (ut_CFD INNER JOIN (ut_CFDFolio INNER JOIN ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK) ON ut_CFD.uf_CFDFolio=ut_CFDFolio.Sys_PK) ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    // Table and column names here are written as Dcomprobante and Iproducto. Jet
                    // resolves names without regard to case, so this matches the other receipt
                    // detail queries.
                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (Dcomprobante.Cantidad*Dcomprobante.Precio) AS Importe FROM Comprobante INNER JOIN (Dcomprobante INNER JOIN Producto ON Dcomprobante.Iproducto = Producto.Sys_PK) ON Comprobante.Sys_PK = Dcomprobante.FKComprobante WHERE Comprobante.Documento=3 AND Comprobante.Sys_PK=@pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                //Nota de credito E
                p.addNew();
                if (!p.load("Nombre='Nota de credito.e'")) p.addNew();
                p.Archivo = "$TemplatePath$\\Nota de credito.e.tdf";
                p.Nombre = "Nota de credito.e";
                // Credit-note .e header: INNER JOINs to the seal tables, totals as in Nota de
                // credito.cfdi, filtered to Documento=2.
                if (p.update())
                {
                    addDTemplate(p.connection, p.sys_PK, "Cliente",
@"SELECT Comprobante.XMLFormaPago AS FormaPago, Comprobante.xmlMetodoPago as metodoPago, iif(iif(isnull(Comprobante.xmlNumeroCuentaPago),'',Comprobante.xmlNumeroCuentaPago)='','','NUMERO DE CUENTA:'+Comprobante.xmlNumeroCuentaPago) AS NumeroCuenta, Comprobante.XMLCondicionesPago AS CondicionesPago,Comprobante.Folio, ut_CFDFolio.uf_Serie,ut_cfd.uf_cadenaoriginal, ut_cfd.uf_SelloDigital, ut_cfdfolio.uf_anoaprobacion, ut_cfdfolio.uf_noaprobacion, ut_cfdinfo.uf_nocertificado, Comprobante.Subtotal, Comprobante.Descuentos, (Comprobante.Impuesto1+Comprobante.Impuesto2) AS Impuesto, ((Comprobante.Subtotal - Comprobante.Descuentos)+(Comprobante.Impuesto1+Comprobante.Impuesto2)) AS Total, Cliente.NombreFiscal, Cliente.RFC, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre,Comprobante.FechaHora FROM EdoProv INNER JOIN (Ciudad INNER JOIN (Domicilio INNER JOIN (Cliente INNER JOIN (Comprobante INNER JOIN (ut_CFD INNER JOIN (ut_CFDFolio INNER JOIN ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK) ON ut_CFD.uf_CFDFolio=ut_CFDFolio.Sys_PK) ON Comprobante.Sys_PK=ut_CFD.uf_Iventa) ON Cliente.Sys_PK = Comprobante.Cliente) ON Domicilio.Sys_PK = Cliente.Domicilio1) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON EdoProv.Sys_PK=Ciudad.Estado WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK = @pPrimaryKey;");

                    addDTemplate(p.connection, p.sys_PK, "Detalle",
@"SELECT DComprobante.Cantidad AS Cantidad, Producto.Descripcion, DComprobante.Unidad, DComprobante.Precio, (DComprobante.Cantidad*DComprobante.Precio) AS Importe FROM Comprobante INNER JOIN (DComprobante INNER JOIN Producto ON DComprobante.IProducto = Producto.Sys_PK) ON Comprobante.Sys_PK = DComprobante.FKComprobante WHERE Comprobante.Documento=2 AND Comprobante.Sys_PK=@pPrimaryKey ORDER BY Producto.Descripcion");

                    addDTemplate(p.connection, p.sys_PK, "Emisor",
@"SELECT Emisor.uf_Logo AS Logo, Emisor.CURP, Emisor.eMail, Emisor.Fax, Emisor.NombreComercial, Emisor.NombreFiscal, Emisor.Notas, Emisor.RFC, Emisor.Telefono, Domicilio.DirCalle, Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Colonia, Domicilio.Cpostal, Ciudad.Nombre, EdoProv.Nombre, Pais.Nombre FROM Pais INNER JOIN ((EdoProv INNER JOIN Ciudad ON EdoProv.Sys_PK = Ciudad.Estado) INNER JOIN (Domicilio INNER JOIN Emisor ON Domicilio.Sys_PK = Emisor.DomicilioFiscal) ON Ciudad.Sys_PK = Domicilio.Iciudad) ON Pais.Sys_PK = EdoProv.Ipais;");

                    addDTemplate(p.connection, p.sys_PK, "DomicilioExpedicion",
@"SELECT Domicilio.Colonia, Domicilio.DirCalle AS Calle,Domicilio.DirNoExt, Domicilio.DirNoInt, Domicilio.Notas, Domicilio.CPostal, Pais.Nombre AS Pais, EdoProv.Nombre AS Estado, Ciudad.Nombre AS Ciudad FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;)");

                    addDTemplate(p.connection, p.sys_PK, "regimen", "Select regimen From Regimenemisor");
                }
                // Reached when no exception occurred, even if some update calls returned false and
                // their queries were skipped.
                return true;
            }
            catch (Exception e) { msg(e.Message); return false; }
        }

        /// <summary>
        /// Inserts or updates one named query for a template, keyed by Nombre and IPlantilla, so
        /// rerunning never duplicates a query. Returns the result of update.
        /// </summary>
        private bool addDTemplate(OleDbConnection cnn, long pkTemplate, string name, string sql)
        {
            // A fresh DPlantilla is made for each query, so no field carries over from the
            // previous call.
            DPlantilla d = new DPlantilla();
            d.addNew();
            d.connection = cnn;
            // Single quotes in the name are doubled so that the filter stays a valid string
            // literal. pkTemplate is numeric and inserted as is.
            if (!d.load("Nombre='" + (name ?? "").Replace("'", "''") + "' AND IPlantilla=" + pkTemplate))
            {
                // No match means this template has no query with that name yet, so a new record is
                // started.
                d.addNew();
            }
            // Assigned after load, so both a found record and a new one end up pointing at the
            // parent template whose sys_PK was passed in.
            d.IPlantilla = pkTemplate;
            d.Nombre = name;
            d.SqlInfo = sql;
            // The result of update becomes this method's result. addTemplates does not read it, so
            // a failed query record does not stop the next one.
            bool b = d.update();
            d = null;
            return b;
        }
        /// <summary>
        /// Path.Combine returns sname alone when sname is rooted, and returns spath when sname is
        /// empty.
        /// </summary>
        private string join(string spath, string sname)
        {
            // For example, joining <root> and Templates gives <root>\Templates. The nested calls
            // in Load build deeper paths one segment at a time.
            return Path.Combine(spath, sname);
        }

        /// <summary>
        /// Every install-time copy in Load uses this overload, so nothing there is ever overwritten
        /// or backed up.
        /// </summary>
        private void copyFile(string source, string target) { copyFile(source, target, false); }

        /// <summary>
        /// Copies source to target. With replaceAndBK it backs up and overwrites an existing
        /// target, otherwise it never overwrites. It never throws to the caller.
        /// </summary>
        private void copyFile(string source, string target, bool replaceAndBK)
        {
            try
            {
                //verifica si el archivo objetivo existe y reemplazarlo manda al respaldo el archivo que se reemplaza
                if (File.Exists(target)){
                    if(replaceAndBK){
                        // The backup name is the target path plus "_", the run date as ddMMyyyy,
                        // ".bk" and numRespaldo. For example, Factura.tdf becomes
                        // Factura.tdf_<ddMMyyyy>.bk6. A second run on the same day overwrites that
                        // backup.
                        File.Copy(target, target + this.sufijoRespaldo+ ".bk"+this.numRespaldo.Trim(), true);
                        // The backup is made first. If that copy throws, the catch runs and the
                        // overwrite is skipped, so the company file stays as it was.
                        File.Copy(source, target,true);
                    }
                    // When replaceAndBK is false, an existing target is always left untouched.
                    // This keeps templates and sample files the user may have edited across
                    // reinstalls.
                    return;
                }
                // Reached only when the target does not exist, so a plain copy is used in both
                // modes. A missing source throws, which is logged and sets errors, and the next
                // copy still runs.
                File.Copy(source, target);
            }
            catch (Exception e) { msg(e.Message); this.errors = true; }
        }

        /// <summary>
        /// Creates the folder when it does not exist. Failures are logged and set errors, and the
        /// caller continues with the copies.
        /// </summary>
        private void makeFolder(string spath)
        {
            try
            {
                // Directory.CreateDirectory also succeeds on an existing folder, so this check
                // only skips the call. A path that exists as a file makes CreateDirectory throw,
                // and that is logged.
                if (Directory.Exists(spath)) return;
                Directory.CreateDirectory(spath);
            }
            catch (Exception e) { msg(e.Message); this.errors = true; }
        }

        /// <summary>
        /// Any provider error is logged and turned into false. Callers decide whether to continue,
        /// and updateDataBase always does.
        /// </summary>
        private bool execute(OleDbCommand ocmd)
        {
            try
            {
               // The affected-row count is ignored, so an UPDATE that matches no rows still
               // returns true.
               ocmd.ExecuteNonQuery();
               return true;
            }
            catch (Exception e) { msg(e.Message); return false; }
        }

        /// <summary>
        /// Opens the database with the Jet 4.0 OLE DB provider. Returns null on any failure, after
        /// logging it, so the caller can skip that company.
        /// </summary>
        private OleDbConnection getConnection(string datasource)
        {
            try
            {
                // The builder escapes values as it forms the string, so a data source path with
                // special characters does not break the connection string.
                OleDbConnectionStringBuilder ocb = new OleDbConnectionStringBuilder();
                ocb.Provider = this.oledbDefaultDriver;
                ocb.DataSource = datasource;
                OleDbConnection cnn = new OleDbConnection();
                cnn.ConnectionString = ocb.ConnectionString;
                // The caller owns the returned open connection and must close it, as updateSystem
                // does after each company.
                cnn.Open();
                // Open either succeeds or throws, so this branch only guards an unexpected state.
                if (cnn.State != ConnectionState.Open)
                {
                    msg("Error al abrir conexión con " + datasource);
                    return null;
                }
                return cnn;
            }
            catch (Exception e) { msg(e.Message); return null; }
        }

        /// <summary>
        /// Appends to an in-memory log with a ddMMyyyyHHmmss&gt;&gt; stamp and no separator between
        /// entries. The text is lost when the process ends unless something reads slog first.
        /// </summary>
        private void msg(string s)
        {
            // DateTime.Now gives local time, so each stamp follows the machine's clock and time
            // zone.
            this.slog += DateTime.Now.ToString("ddMMyyyyHHmmss>>")+s;
        }

        /// <summary>
        /// Reached from the Close call at the end of Load.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form is the whole program. Exiting here ends the process rather than leaving a
            // hidden message loop.
            Application.Exit();
        }
    }
}
