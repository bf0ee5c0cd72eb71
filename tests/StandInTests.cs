/*
 * Checks eTable from EDAS.eMSAccess against a copy of the sample database. One Divisa record goes
 * through insert, update, reload by key and delete. Pais shows GUID assignment and a refused
 * insert.
 */
using System;
using System.Data.OleDb;
using EDAS.eMSAccess;
using Xunit;

/// <summary>The data library stores, loads and deletes a table's records.</summary>
public class StandInTests
{
    /// <summary>
    /// Forwards to Support.Scalar to keep the asserts short.
    /// </summary>
    private static object scalar(OleDbConnection c, string sql, params object[] v) { return Support.Scalar(c, sql, v); }

    [Fact]
    public void ARecordIsInsertedUpdatedLoadedAndDeleted()
    {
        using (OleDbConnection c = Support.SampleCopy())
        {
            eTable t = new eTable("Divisa");
            t.addNew();
            t.connection = c;
            // With no USD row yet, load returns false.
            Assert.False(t.load("Codigo='USD'"));
            t.addNew();
            t.field("Codigo").value = "USD";
            t.field("Descripcion").value = "Dólar";
            t.field("TipoCambio").value = 17.5;
            Assert.True(t.update(), t.lastError);
            // After a successful insert the table switches to modify, so the next update on it
            // changes the same row.
            Assert.Equal(eTable.enumobjActions.actModify, t.currentAction);
            long pk = t.sys_PK;
            Assert.Equal(pk, Convert.ToInt64(scalar(c, "SELECT Sys_PK FROM Divisa WHERE Codigo='USD'")));

            t.field("TipoCambio").value = 18.0;
            Assert.True(t.update(), t.lastError);
            eTable u = new eTable("Divisa");
            u.connection = c;
            Assert.True(u.loadBySys_PK(pk));
            Assert.Equal(18.0, Convert.ToDouble(u.field("TipoCambio").value));
            // lastError is passed as the assert message, so a failed update or delete shows why.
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
            // The second addNew leaves Nombre unset, so the row is refused; update returns false
            // without throwing and leaves text in lastError.
            Assert.False(p.update());
            Assert.NotEqual("", p.lastError);
        }
    }
}
