/*
 * Holds the single set of pre- and post-process extensions found by MEF in this assembly and runs
 * them. The first read of Instance builds the container, whose constructor composes the catalog
 * and fills both ImportMany lists. PostProcessing then runs the matching post-processes by
 * ascending Order against the given design.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldevik.PGM.Extensibility;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Extensibility
{
    /// <summary>
    /// 拡張エンジンコンテナ。
    /// アプリケーションからはこのクラスを通して拡張を参照する
    /// </summary>
    public sealed class ExtensionCompositionContainer
    {
        #region Properties
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so the container and its composition run
        /// once.
        /// </summary>
        private static readonly Lazy<ExtensionCompositionContainer>
            _instance = new Lazy<ExtensionCompositionContainer>(() => new ExtensionCompositionContainer());
        public static ExtensionCompositionContainer Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// 前処理エクステンションのリスト
        /// </summary>
        [ImportMany(typeof(IPreProcess))]
        public List<Lazy<IPreProcess>> PreProcesses { get; set; }

        /// <summary>
        /// 後処理エクステンションのリスト
        /// </summary>
        [ImportMany(typeof(IPostProcess))]
        public List<Lazy<IPostProcess>> PostProcesses { get; set; }

        #endregion Properties

        /// <summary>
        /// The constructor is private, so Instance is the only way to get the composed lists.
        /// </summary>
        private ExtensionCompositionContainer()
        {
            Compose();
        }

        private void Compose()
        {
            var catalog = new AggregateCatalog();
            //同じアセンブリ（つまりこのアプリケーション）をスキャンする
            catalog.Catalogs.Add(new AssemblyCatalog(this.GetType().Assembly));
            var container = new CompositionContainer(catalog);
            // ComposeParts sets PreProcesses and PostProcesses from every matching export in the
            // catalog.
            container.ComposeParts(this);
        }

        #region Pre Process
        /// <summary>
        /// 型データに対して前処理をする
        /// </summary>
        public void PreProcessing()
        {
            foreach (var val in PreProcesses)
            {
                val.Value.Process(null);
            }
        }
        #endregion Pre Process

        #region Post Process
        /// <summary>
        /// 自動補整を行う
        /// </summary>
        public void PostProcessing(PatternDesign design, CadManufacturer manufacturer)
        {
            // Reading Value creates each extension once; OrderBy is stable, so extensions sharing
            // an Order keep their import order.
            var post = from a in PostProcesses
                       orderby a.Value.Order
                       select a.Value;

            foreach (var val in post)
            {
                // An extension runs when its flags hold every bit of the requested manufacturer;
                // AAMA against AAMA passes, and a zero request passes every extension.
                bool flag = (val.Manufacturer & manufacturer) == manufacturer;

                if (flag) val.Process(design);
            }
        }
        #endregion Post Process
    }
}
