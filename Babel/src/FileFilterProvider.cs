/*
 * Composes its own pair of add-in assemblies once, on first use of the shared instance. From the
 * imported file types it builds an open-file filter listing only those that implement
 * ICreatePatternDesign. It then enables the all-files and available-files options. The same
 * interface test also guards the extension lookup.
 */
using Seldevik;
using Seldevik.Addins;
using Seldevik.PGM.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class FileFilterProvider {

    private static readonly Lazy<FileFilterProvider> instance = new Lazy<FileFilterProvider>(() => new FileFilterProvider());

    private FileFilterProvider() {
        Compose();
    }

    public static FileFilterProvider Instance {
        get {
            return instance.Value;
        }
    }

    [ImportMany(typeof(IFileType))]
    private List<Lazy<IFileType>> FTypes { get; set; }

    internal ICreatePatternDesign FindFilterDesignFactory(string file) {
        string extension = Path.GetExtension(file);
        // Testing the interface inside the predicate lets a matching non-design type be passed
        // over so the search continues to a later design type.
        var ft = FTypes.FirstOrDefault(f => f.Value is ICreatePatternDesign && f.Value.Extensions.Contains(extension.ToLower()));
        if(ft != null) {
            return ft.Value as ICreatePatternDesign;
        }
        return null;
    }

    internal FileFilterBuilder BuildFileFilter() {
        FileFilterBuilder ffb = new FileFilterBuilder();
        // Reading Value creates the exported instance on first access.
        foreach(Lazy<IFileType> ft in FTypes) {
            switch(ft.Value as ICreatePatternDesign) {
                case null: continue;
                default:
                    ffb.Append(ft.Value.Name, ft.Value.Extensions);
                    break;
            }
        }
        ffb.IncludeAllFiles = true;
        ffb.IncludeAvailableFiles = true;
        return ffb;
    }

    private void Compose() {
        var catalog = new AggregateCatalog();
        catalog.Catalogs.Add(new AssemblyCatalog(Assembly.LoadFrom("Seldevik.Babel.Addins.Springies2dOCF.dll")));
        catalog.Catalogs.Add(new AssemblyCatalog(Assembly.LoadFrom("Seldevik.Babel.Addins.Springies2dOCP.dll")));
        var container = new CompositionContainer(catalog, new ExportProvider[0]);
        container.ComposeParts(this);
    }
}
