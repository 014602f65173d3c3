/*
 * Wraps another DXF reader and passes each design it reads to the extension container's AAMA
 * post-processing.
 */
using Seldevik.PGM.DXF;
using Seldevik.PGM.Extensibility;
using Seldevik.PGM.Models;

internal class PatternDesignReaderDecorator : DxfReaderDecorator {
	public PatternDesignReaderDecorator( DxfReader decorated )
		: base( decorated ) {
	}

	protected override PatternDesign ReadDesign( string filePath, string projectName ) {
		PatternDesign patternDesign = base.ReadDesign( filePath, projectName );

		// When called through Read, this runs before Read sets the design's Format and grades it.
		PostProcess( patternDesign );

		return patternDesign;
	}

	private void PostProcess( PatternDesign patternDesign ) {
		ExtensionCompositionContainer.Instance.PostProcessing( patternDesign, CadManufacturer.AAMA );
	}
}
