/*
 * Drives postInstallFD.frmMain's Load handler as the installer runs it: once as a first install,
 * and again with the update flag set. It then checks the files and database left in the
 * application-data folder. The constructor points the user config folder at a fresh temporary
 * folder before the first run, so every test starts from one completed install. In that install
 * the company folder is named after the sample database's folder. frmMainRun gives every modal
 * question a fixed answer and returns the texts shown, while newTemplate and company prepare and
 * locate the template files that the update tests compare.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Xunit;

/// <summary>postInstallFD: the first install and the template update, as the program runs them.</summary>
[Collection("ui")]
public class PostInstallTests
{
    /// <summary>
    /// Root of the program's data folder, taken after the first run; every path the tests check
    /// hangs off it.
    /// </summary>
    private readonly string appData;

    public PostInstallTests()
    {
        // On Unix-like platforms .NET resolves SpecialFolder.ApplicationData from XDG_CONFIG_HOME.
        // It must therefore be set before the first run and before appData is computed, or the
        // runs would use the real user profile.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.TempFolder());
        // The first install, with no update and no question expected; every test builds on what it
        // copies.
        frmMainRun(false, DialogResult.None);
        appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), (string)Support.Get(new postInstallFD.frmMain(), "applicationFolderName"));
    }

    /// <summary>Runs the form's Load as the program does, from the built resource tree.</summary>
    private static List<string> frmMainRun(bool update, DialogResult answer)
    {
        postInstallFD.frmMain f = new postInstallFD.frmMain();
        // True makes Load take the template update path, which the update tests expect to ask
        // exactly one question.
        f.arg_update = update;
        // On the first run the data folder does not exist yet.
        Support.Set(f, "copyFolder", Support.Resources);
        // Every modal window opened during Load gets this answer, and Seen keeps their texts for
        // the caller; DialogResult.None is passed where no question is expected.
        using (ModalAnswer m = new ModalAnswer(answer))
        {
            Support.Call(f, "frmMain_Load", f, EventArgs.Empty);
            return m.Seen;
        }
    }

    /// <summary>A new short-named template in the shared folder over the company's own one.</summary>
    private void newTemplate()
    {
        // CreateDirectory does nothing when the folder exists, so this works whether or not the
        // install made it.
        Directory.CreateDirectory(Path.Combine(appData, "Templates"));
        // The update test expects this short-named file's text to end up in the company's
        // Factura.cfdi.tdf, with the company's old text kept as a dated backup.
        File.WriteAllText(Path.Combine(appData, "Templates", "f.cfdi.tdf"), "nueva");
        File.WriteAllText(Path.Combine(company, "Templates", "Factura.cfdi.tdf"), "anterior");
    }

    /// <summary>
    /// The company folder takes the name of the folder holding the sample database, copied under
    /// appData by the first install.
    /// </summary>
    private string company { get { return Path.Combine(appData, Path.GetFileName(Path.GetDirectoryName(Support.SampleDatabase))); } }

    [Fact]
    public void FirstInstallCopiesTheSampleCompanyAndARunAgainOverwritesNothing()
    {
        // appcfg.sys registers each company folder as its name followed by a pipe.
        Assert.Contains(Path.GetFileName(company) + "|", File.ReadAllText(Path.Combine(appData, "appcfg.sys")));
        foreach (string f in new[] { "database.dge", "Templates/Factura.cfdi.tdf", "Templates/Recibo Otros Impuestos.cfdi.tdf", "Recibo/recibo.loc", "NCredito/ncredito.loc", "Factura/factura.loc",
            "cer_digital_ejemplo_SAT/LEAME.txt", "cer_digital_ejemplo_SAT/Contraseña de Clave Privada.txt",
            "cer_digital_ejemplo_SAT/aaa010101aaa_CSD_01.key", "cer_digital_ejemplo_SAT/aaa010101aaa_CSD_01.cer" })
            Assert.True(File.Exists(Path.Combine(company, f)), f);
        Assert.True(Directory.Exists(Path.Combine(company, "Templates")));

        // A company folder the user made is registered on the next run; nothing copied is replaced.
        Directory.CreateDirectory(Path.Combine(appData, "OTRA"));
        // Marks a copied file, so a second run that copied again would be caught.
        File.WriteAllText(Path.Combine(company, "Factura/factura.loc"), "del usuario");
        frmMainRun(false, DialogResult.None);
        Assert.Equal("del usuario", File.ReadAllText(Path.Combine(company, "Factura/factura.loc")));
        // Splitting on CRLF with StringSplitOptions.None turns a trailing line break into an empty
        // last entry. The exact two-element match therefore also checks that the file has no
        // trailing break and lists the sample company first.
        string[] lines = File.ReadAllText(Path.Combine(appData, "appcfg.sys")).Split(new[] { "\r\n" }, StringSplitOptions.None);
        Assert.Equal(new[] { Path.GetFileName(company) + "|", "OTRA|" }, lines);
    }

    [Fact]
    public void UpdateReplacesTheTemplatesAndWritesEachTemplateRecordOnce()
    {
        newTemplate();

        // Answering Yes to the single update question lets the update replace the templates.
        List<string> asked = frmMainRun(true, DialogResult.Yes);
        Assert.Single(asked);
        Assert.StartsWith("Actualización: Se integrarán las nuevas versiones de las plantillas", asked[0]);
        Assert.Equal("nueva", File.ReadAllText(Path.Combine(company, "Templates", "Factura.cfdi.tdf")));
        // The backup name is the old file name plus an underscore, today's date as ddMMyyyy and
        // .bk6, so the check builds it from DateTime.Now.
        Assert.Equal("anterior", File.ReadAllText(Path.Combine(company, "Templates", "Factura.cfdi.tdf_" + DateTime.Now.ToString("ddMMyyyy") + ".bk6")));

        // A second update on the same folder lets the counts below show that running it again adds
        // no duplicate Plantilla or DPlantilla rows.
        frmMainRun(true, DialogResult.Yes);
        using (OleDbConnection c = Support.Open(Path.Combine(company, "database.dge")))
        {
            Assert.Equal(15L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM Plantilla")));
            Assert.Equal(15L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM (SELECT DISTINCT Nombre FROM Plantilla)")));
            Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM (SELECT IPlantilla, Nombre FROM DPlantilla GROUP BY IPlantilla, Nombre HAVING COUNT(*)>1)")));
            Assert.Equal(7L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM DPlantilla INNER JOIN Plantilla ON DPlantilla.IPlantilla=Plantilla.Sys_PK WHERE Plantilla.Nombre=?", "Factura Conceptos.cfdi")));
            // Every stored query runs, with the key macro bound to a document of each kind.
            long[] docs = { Support.InsertDocument(c, 1), Support.InsertDocument(c, 2), Support.InsertDocument(c, 3) };
            OleDbCommand q = c.CreateCommand();
            q.CommandText = "SELECT Nombre, SqlInfo FROM DPlantilla";
            List<string[]> queries = new List<string[]>();
            using (OleDbDataReader r = q.ExecuteReader())
                while (r.Read()) queries.Add(new[] { r.GetString(0), r.GetString(1) });
            Assert.Equal(85, queries.Count);
            int rows = 0;
            foreach (string[] sql in queries)
                foreach (long doc in docs)
                {
                    OleDbCommand cmd = c.CreateCommand();
                    // OleDb parameters are positional, so each @pPrimaryKey, matched regardless of
                    // case, becomes a question mark with one bound value. A query with two
                    // occurrences splits into three parts and gets two parameters; one without the
                    // macro gets none.
                    string[] parts = System.Text.RegularExpressions.Regex.Split(sql[1], "@pPrimaryKey", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    cmd.CommandText = string.Join("?", parts);
                    for (int i = 1; i < parts.Length; i++) cmd.Parameters.AddWithValue("?", doc);
                    using (OleDbDataReader r = cmd.ExecuteReader()) while (r.Read()) rows++;
                }
            // Any stored query that fails would throw from ExecuteReader above; this only requires
            // that some query returned data for these documents.
            Assert.True(rows > 0);
            // The record keeps the $TemplatePath$ macro rather than an absolute path.
            Assert.Equal("$TemplatePath$\\Factura.cfdi.tdf", Support.Scalar(c, "SELECT Archivo FROM Plantilla WHERE Nombre=?", "Factura.cfdi"));
        }
    }

    [Fact]
    public void UpdateAnsweredNoLeavesTheTemplatesAlone()
    {
        newTemplate();
        // Changing Archivo beforehand lets the later check tell whether the update rewrote the
        // template record.
        using (OleDbConnection c = Support.Open(Path.Combine(company, "database.dge")))
            Support.Scalar(c, "UPDATE Plantilla SET Archivo=? WHERE Nombre=?", "otra.tdf", "Factura.cfdi");

        // No must leave both the file text and the database row as they were.
        frmMainRun(true, DialogResult.No);
        Assert.Equal("anterior", File.ReadAllText(Path.Combine(company, "Templates", "Factura.cfdi.tdf")));
        using (OleDbConnection c = Support.Open(Path.Combine(company, "database.dge")))
            Assert.Equal("otra.tdf", Support.Scalar(c, "SELECT Archivo FROM Plantilla WHERE Nombre=?", "Factura.cfdi"));
    }
}
