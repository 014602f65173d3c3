// Stand-ins for the obfuscator's hidden-value helpers that this assembly calls (FormattingConstants,
// IntConstants, App.sq; Properties/Resources.yh.cs holds Resources.yh). The program's own strings
// and numbers are not in these sources and are not decoded here: a member that yields a string
// returns null, and a member that yields a number throws NotSupportedException naming the id.
// Jobs that need these values (reading HPGL files, the font cache queries, a path's initial
// visibility) do not work; that is known.
using System;

/// <summary>
/// Each string member of this class, whether a get-only property or a parameterless method, returns
/// null on every call; nothing is computed or cached, so concatenating the result adds no
/// characters, while calling a string method on it throws NullReferenceException.
/// </summary>
internal static class FormattingConstants
{
    /// <summary>
    /// Properties and methods here differ only in call syntax, with or without parentheses; both
    /// yield null, so switching a call site from one form to the other changes nothing.
    /// </summary>
    internal static string DEFAULT_TEXT_SEPARATOR => null;
    internal static string DefaultMaterialOffAndOfflineTogglePictureCenter => null;
    internal static string EmptySpace => null;
    /// <summary>
    /// The numbered getters are listed in string order, so Get10 to Get19 fall between Get1 and
    /// Get2 and Get155 follows Get15; there is no Get6, and no value is derived from the numbers.
    /// </summary>
    internal static string Get1() => null;
    internal static string Get10() => null;
    internal static string Get11() => null;
    internal static string Get12() => null;
    internal static string Get13() => null;
    internal static string Get14() => null;
    internal static string Get15() => null;
    internal static string Get155() => null;
    internal static string Get16() => null;
    internal static string Get17() => null;
    internal static string Get18() => null;
    internal static string Get19() => null;
    internal static string Get2() => null;
    internal static string Get20() => null;
    internal static string Get21() => null;
    internal static string Get22() => null;
    internal static string Get23() => null;
    internal static string Get24() => null;
    internal static string Get25() => null;
    internal static string Get26() => null;
    internal static string Get27() => null;
    internal static string Get3() => null;
    internal static string Get4() => null;
    internal static string Get5() => null;
    internal static string Get7() => null;
    internal static string Get8() => null;
    internal static string Get9() => null;
    internal static string GetAMPERSAND() => null;
    internal static string GetAbs_to_rel() => null;
    internal static string GetAlloffset4() => null;
    internal static string GetAnchor_corner() => null;
    internal static string GetArc3points() => null;
    internal static string GetArc_3points() => null;
    internal static string GetArc_3points_absolute() => null;
    internal static string GetArc_angle() => null;
    internal static string GetArc_quadratic() => null;
    internal static string GetBack_slash() => null;
    internal static string GetBellStyleName() => null;
    internal static string GetBellStyleNameAlt2() => null;
    internal static string GetCL() => null;
    internal static string GetCOMMA_2() => null;
    internal static string GetCaret() => null;
    internal static string GetCircle() => null;
    internal static string GetCircle_relative() => null;
    internal static string GetCommentAlt() => null;
    internal static string GetCommentAlt2() => null;
    internal static string GetDL() => null;
    internal static string GetDefault_text_escape() => null;
    internal static string GetDefault_text_set() => null;
    internal static string GetDollar() => null;
    internal static string GetEdge_rectangle_absolute() => null;
    internal static string GetEdge_wedge() => null;
    internal static string GetEdge_wedge_absolute() => null;
    internal static string GetEnd() => null;
    internal static string GetFill_arc_circle() => null;
    internal static string GetFill_arc_circle_absolute() => null;
    internal static string GetFill_circle() => null;
    internal static string GetFill_rectangle_absolute() => null;
    internal static string GetFill_type() => null;
    internal static string GetFormat_FileName() => null;
    internal static string GetFraction() => null;
    internal static string GetFrame() => null;
    internal static string GetFront_slash() => null;
    internal static string GetHASH() => null;
    internal static string GetIV() => null;
    internal static string GetInverse_fill_circle() => null;
    internal static string GetInverse_fill_rectangle() => null;
    internal static string GetIw() => null;
    internal static string GetK() => null;
    internal static string GetLABEL() => null;
    internal static string GetLABEL_origin() => null;
    internal static string GetLBRACKET() => null;
    internal static string GetLabelAlt() => null;
    internal static string GetLabel_UCL15() => null;
    internal static string GetLine_type() => null;
    internal static string GetPcl_mode_command() => null;
    internal static string GetPcl_mode_command_11h() => null;
    internal static string GetPcl_space_command() => null;
    internal static string GetPolygon() => null;
    internal static string GetPolygon_absolute() => null;
    internal static string GetPolygon_absulute() => null;
    internal static string GetPolygon_relative() => null;
    internal static string GetPrecision() => null;
    internal static string GetQUOTE() => null;
    internal static string GetRBRACE() => null;
    internal static string GetRectangles() => null;
    internal static string GetRel_to_abs() => null;
    internal static string GetRelativeArc3points_fill() => null;
    internal static string GetRelativeArc_circle() => null;
    internal static string GetRelativeCircle() => null;
    internal static string GetReplot() => null;
    internal static string GetRigidColor() => null;
    internal static string GetScale() => null;
    internal static string GetTILDE() => null;
    internal static string GetVERT() => null;
    internal static string GetVector_vertex_off() => null;
    internal static string GetWedge() => null;
    internal static string GetWedge_absolute() => null;
    /// <summary>
    /// These last members are properties again and, like all the others above, return null.
    /// </summary>
    internal static string LabelLines => null;
    internal static string LabelsTakenColor => null;
    internal static string NumbersPlanningColorAlt => null;
    internal static string NumbersPlanningColorAlt2 => null;
    internal static string NumbersTakenColorAlt => null;
    internal static string UsedMultipleUnitCostAlt => null;
}

/// <summary>
/// This lookup is for numbers rather than strings: it cannot hand back null for an int, so it
/// throws instead of returning any value, zero included.
/// </summary>
internal static class IntConstants
{
    /// <summary>
    /// The throw expression means this int-returning body never completes normally, for any id;
    /// Get(42) throws NotSupportedException whose message has 42 appended by string concatenation,
    /// and code after the call does not run unless the exception is caught.
    /// </summary>
    internal static int Get(int id) => throw new NotSupportedException("Hidden number IntConstants.Get(" + id + ") is not available.");
}

internal static class App
{
    /// <summary>
    /// The id is ignored; sq(0), sq(-1) and sq(500) all return null, and unlike IntConstants.Get no
    /// id makes it throw.
    /// </summary>
    internal static string sq(int id) => null;
}
