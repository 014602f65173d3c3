/*
 * Loads two add-in assemblies into one MEF catalog when the shared instance is first read and
 * imports every exported IFileType into FTypes. FindDesignFactory then matches a file's extension
 * against those types and hands back the first match as a pattern-design factory. It returns null
 * when nothing matches or when the match does not implement ICreatePatternDesign.
 */
using Seldevik.Addins;
using Seldevik.PGM.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class DesignFileTypeLocator {

    /// <summary>
    /// Lazy defaults to thread-safe creation, so Compose runs once however many threads read
    /// Instance.
    /// </summary>
    private static readonly Lazy<DesignFileTypeLocator> instance = new Lazy<DesignFileTypeLocator>(() => new DesignFileTypeLocator());

    private DesignFileTypeLocator() {
        Compose();
    }

    public static DesignFileTypeLocator Instance {
        get {
            return instance.Value;
        }
    }

    [ImportMany(typeof(IFileType))]
    private List<Lazy<IFileType>> FTypes { get; set; }

    internal ICreatePatternDesign FindDesignFactory(string file) {
        string extension = Path.GetExtension(file);
        // GetExtension keeps the dot and the lookup is lower-cased, so "pattern.Abc" is compared
        // as ".abc".
        var ft = FTypes.FirstOrDefault(f => f.Value.Extensions.Contains(extension.ToLower()));
        if(ft != null) {
            return ft.Value as ICreatePatternDesign;
        }
        return null;
    }

    private void Compose() {
        var catalog = new AggregateCatalog();
        catalog.Catalogs.Add(new AssemblyCatalog(Assembly.LoadFrom("Seldevik.Babel.Addins.Springies2dDCF.dll")));
        catalog.Catalogs.Add(new AssemblyCatalog(Assembly.LoadFrom("Seldevik.Babel.Addins.Springies2dDCP.dll")));
        // The empty provider array means imports resolve only from the two catalogued assemblies.
        var container = new CompositionContainer(catalog, new ExportProvider[0]);
        container.ComposeParts(this);
    }
}
