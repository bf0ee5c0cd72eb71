using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using EDAS.eMSAccess;
using Xunit;

/// <summary>The Jet provider stand-in gives the results Jet gives for the SQL the program sends.</summary>
public class StandInTests
{
    private static object scalar(OleDbConnection c, string sql, params object[] v) { return Support.Scalar(c, sql, v); }

    [Fact]
    public void JetFunctionsAndOperators()
    {
        using (OleDbConnection c = Support.SampleCopy())
        {
            long doc = Support.InsertDocument(c, 1);
            Assert.Equal("no", scalar(c, "SELECT iif(isnull(NumeroCuentaPredial),'no','si') FROM Comprobante WHERE Sys_PK=?", doc));
            Assert.Equal(20260315L, Convert.ToInt64(scalar(c, "SELECT Year(FechaHora)*10000+Month(FechaHora)*100+Day(FechaHora) FROM Comprobante WHERE Sys_PK=?", doc)));
            Assert.Equal("F000007", scalar(c, "SELECT (BlockDocumentos.Serie &  Format(Comprobante.Folio,\"#000000\")) FROM Comprobante INNER JOIN BlockDocumentos ON Comprobante.Block=BlockDocumentos.Sys_PK WHERE Comprobante.Sys_PK=?", doc));
            Assert.Equal("3% ISN", scalar(c, "Select (Tasa&'% '&Nombre) AS Nombre From OtrosImpuestosLocales Where FK_Comprobante=?", doc));
            Assert.Equal("x", scalar(c, "SELECT 'x' & NumeroCuentaPredial FROM Comprobante WHERE Sys_PK=?", doc));
            Assert.Equal(DBNull.Value, scalar(c, "SELECT 'Cuenta:'+NumeroCuentaPredial FROM Comprobante WHERE Sys_PK=?", doc));
            Assert.Equal("México(55)", scalar(c, "Select (Nombre+'('+CodigoTel+')') AS Nombre FROM Ciudad WHERE Sys_PK=1"));
            Assert.Equal(12L, Convert.ToInt64(scalar(c, "SELECT Len(RFC) FROM Emisor")));
            Assert.Equal("ab", scalar(c, "SELECT Trim('  ab ')"));
            Assert.Equal(1L, Convert.ToInt64(scalar(c, "SELECT COUNT(*) FROM Emisor WHERE DFiscalComoDExpedicion=True AND rfc='aaa010101aaa'")));
            // ";" closing a sub-query, parenthesised joins and "?" bound by position.
            Assert.Equal("Avenida Reforma", scalar(c, "SELECT Domicilio.DirCalle FROM Pais INNER JOIN (EdoProv INNER JOIN (Ciudad INNER JOIN Domicilio ON Ciudad.Sys_PK=Domicilio.ICiudad) ON EdoProv.Sys_PK=Ciudad.Estado) ON Pais.Sys_PK=EdoProv.IPais WHERE Domicilio.Sys_PK=(SELECT iif(Emisor.DFiscalComoDExpedicion,Emisor.DomicilioFiscal,Emisor.DomicilioExpedicion) AS pk FROM Emisor where Emisor.sys_PK=1;) AND Pais.Nombre=? AND Ciudad.CodigoTel=?;", "México", "55"));
            // Dates grouped by day.
            Support.Insert(c, "Comprobante", "Documento", 1, "Block", 1L, "Folio", 8L, "FechaHora", new DateTime(2026, 3, 15, 18, 0, 0), "Cliente", 1L, "Status", 1, "Subtotal", 10.0, "uregis", DateTime.Now);
            Assert.Equal(1L, Convert.ToInt64(scalar(c, "SELECT COUNT(*) FROM (SELECT DateValue(FechaHora) AS Fecha, SUM(Subtotal) FROM Comprobante GROUP BY DateValue(FechaHora));")));
            Assert.Equal(1510.0, Convert.ToDouble(scalar(c, "SELECT SUM(iif(Documento = 2, Subtotal * - 1, Subtotal)) FROM Comprobante GROUP BY DateValue(FechaHora)")));
            OleDbCommand ins = c.CreateCommand();
            ins.CommandText = "INSERT INTO RegimenEmisor (Regimen) VALUES (?)";
            ins.Parameters.AddWithValue("@Regimen", "Otro");
            ins.ExecuteNonQuery();
            Assert.Equal(scalar(c, "SELECT MAX(Sys_PK) FROM RegimenEmisor"), scalar(c, "SELECT @@IDENTITY"));
        }
    }

    [Fact]
    public void OpeningADatabaseThatDoesNotExistFails()
    {
        OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder();
        b.Provider = "Microsoft.Jet.OLEDB.4.0";
        b.DataSource = Path.Combine(Support.TempFolder(), "database.dge");
        OleDbConnection c = new OleDbConnection();
        c.ConnectionString = b.ConnectionString;
        Assert.ThrowsAny<Exception>(() => c.Open());
        Assert.False(File.Exists(b.DataSource));
    }

    [Fact]
    public void TransactionsCommitAndRollBack()
    {
        using (OleDbConnection c = Support.SampleCopy())
        {
            OleDbTransaction t = c.BeginTransaction();
            OleDbCommand cmd = c.CreateCommand();
            cmd.Transaction = t;
            cmd.CommandText = "UPDATE Emisor SET Notas=?";
            cmd.Parameters.AddWithValue("?", "a");
            cmd.ExecuteNonQuery();
            t.Rollback();
            Assert.Equal(DBNull.Value, scalar(c, "SELECT Notas FROM Emisor"));
            t = c.BeginTransaction();
            cmd.Transaction = t;
            cmd.ExecuteNonQuery();
            t.Commit();
            Assert.Equal("a", scalar(c, "SELECT Notas FROM Emisor"));
        }
    }

    [Fact]
    public void ARecordIsInsertedUpdatedLoadedAndDeleted()
    {
        using (OleDbConnection c = Support.SampleCopy())
        {
            eTable t = new eTable("Divisa");
            t.addNew();
            t.connection = c;
            Assert.False(t.load("Codigo='USD'"));
            t.addNew();
            t.field("Codigo").value = "USD";
            t.field("Descripcion").value = "Dólar";
            t.field("TipoCambio").value = 17.5;
            Assert.True(t.update(), t.lastError);
            Assert.Equal(eTable.enumobjActions.actModify, t.currentAction);
            long pk = t.sys_PK;
            Assert.Equal(pk, Convert.ToInt64(scalar(c, "SELECT Sys_PK FROM Divisa WHERE Codigo='USD'")));

            t.field("TipoCambio").value = 18.0;
            Assert.True(t.update(), t.lastError);
            eTable u = new eTable("Divisa");
            u.connection = c;
            Assert.True(u.loadBySys_PK(pk));
            Assert.Equal(18.0, Convert.ToDouble(u.field("TipoCambio").value));
            Assert.True(u.delete(), u.lastError);
            Assert.False(u.loadBySys_PK(pk));

            // Tables with Sys_* columns get a new GUID; a refused insert leaves the error.
            eTable p = new eTable("Pais");
            p.connection = c;
            p.addNew();
            p.field("Nombre").value = "Chile";
            Assert.True(p.update(), p.lastError);
            Assert.Matches("^[0-9A-F]{32}$", p.sys_GUID);
            p.addNew();
            Assert.False(p.update());
            Assert.NotEqual("", p.lastError);
        }
    }
}
