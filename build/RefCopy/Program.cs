using System;
using System.IO;
using Mono.Cecil;

// RefCopy <System.Data.dll> <copy>: renames the namespace System.Data.OleDb in the copy.
class Program
{
    static void Main(string[] args)
    {
        ModuleDefinition module = ModuleDefinition.ReadModule(args[0]);
        foreach (TypeDefinition t in module.Types)
            if (t.Namespace == "System.Data.OleDb") t.Namespace = "System.Data.OleDb.Jet";
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[1])));
        module.Write(args[1]);
    }
}
