namespace Seldevik.PGM.Models
{
	/// <summary>
	/// The kind of line a PatternPath is. Names that mean one line share its value: the AAMA reader's and
	/// the AAMA writer's names of one layer, the cut line (layer 1) and the outline, which is the sew line
	/// (layer 14).
	/// </summary>
	public enum LineType
	{
		Internal = 0,
		TransparentLine = Internal,
		pltInternal = Internal,

		Boundary = 1,
		Contour = Boundary,
		Cutline = Boundary,
		CutLine = Boundary,
		Cut = Boundary,
		pltUser = Boundary,

		GradeReference = 5,
		GreenDrill = GradeReference,
		pltUsr1 = GradeReference,

		Mirror = 6,
		AnnotationLine = Mirror,
		pltUsr2 = Mirror,

		Line = 7,
		AccessoryLine = Line,
		GRAIN = Line,
		pltGrain = Line,

		Cutout = 11,
		YellowDrill = Cutout,

		Sew = 14,
		Outline = Sew,
		OutLine = Sew,
		OUTLINE = Sew,
		pltOutline = Sew,

		Contour_LabelPoint = 22,

		Continuous = 100,
		ThreeS,
		ThreeM,
		Drill,
		Broken,
		Wavy,
		Free,

		NORMAL,
		LINE_DRAW,
		AUXILIARY_CIRCLE,

		Fac,
		Pocket,
		Stitch,

		P,
		Fold,
		Function,
		Construction,
		Guide
	}
}
