/*
 * Builds a MyuDesign object graph from a pattern XML file by walking the document from the root
 * down, with one reader method per element kind. Load parses the file, shows any parse error in a
 * message box and returns null, and otherwise hands the root element to LoadDesign. LoadDesign
 * reads, in this order, the header attributes, fabrics, digitizing fit, size table, shared text
 * info, views, parts and grading regions; parts depend on the fabrics, size table and shared info
 * already stored on the design. The instance list ArySrcid collects every line ID that
 * ReadMyuPoint sees and is cleared before each part, so ReadSewLine only loads sew geometry whose
 * source line belongs to the same part. The attribute helpers turn absent attributes into fallback
 * values and parse doubles with a fixed en-US culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace Seldevik.AlphaMyu
    {
    /// <summary>
    /// MyuReader is the media of DressCode for MyuSogen,extracting data from the file in xml format.
    /// </summary>
    public class MyuReader
        {
        /// <summary>
        /// Load the data file in xml format.
        /// </summary>
        /// <param name="fileName">FilePath</param>
        /// <returns>MyuDesign</returns>
        public static MyuDesign Load(string fileName)
            {
            // Both paths are the same here, so the short file name that LoadDesign copies into the
            // shared info and into each part's info text comes from the file actually being read.
            return Load(fileName, fileName);
            }

        /// <summary>
        /// Load the data file in xml format.
        /// </summary>
        /// <param name="fileName">File path of Myu file</param>
        /// <param name="originalFileName">Orignal file path when duplicated</param>
        /// <returns></returns>
        public static MyuDesign Load(string fileName, string originalFileName)
            {
            // A new XmlDocument is made per call, so nothing parsed for one file is kept for the
            // next.
            XmlDocument doc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities named in the
            // file, and the document is built from the file content alone.
            doc.XmlResolver = null;
            try
                {
                // Any failure to open or parse the file, such as a missing path or malformed XML,
                // is caught just below.
                doc.Load(fileName);
                }
            catch (Exception ex)
                {
                // The user sees the exception text and the caller receives null, so every caller
                // of Load has to test the result before using it.
                System.Windows.MessageBox.Show(ex.Message);
                return null;
                }
            // A fresh reader per load starts with an empty ArySrcid list, so line IDs gathered
            // from one file never reach another.
            MyuReader reader = new MyuReader();
            // LoadDesign itself has no outer exception handler, so a parse error in any part, view
            // or region propagates out of Load to its caller.
            MyuDesign plan = reader.LoadDesign(doc.DocumentElement, originalFileName);
            // LoadDesign stored only the last path segment of originalFileName in FileName; this
            // replaces it with the full path that was read, while the short name already copied
            // into commonPartInfo and into each part's info stays as it was.
            plan.FileName = fileName;
            return plan;
            }
        /// <summary>
        /// Line IDs read for the current part.
        /// </summary>
        private readonly List<int> ArySrcid = new List<int>();
        private CultureInfo Ci = new CultureInfo("en-US");
        /// <summary>
        /// GetAttributeID
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        private int GetAttributeID(XmlElement el)
            {
            // The result starts at 0 and stays 0 when the element is null or has no ID attribute,
            // because GetAttribute returns an empty string for a missing attribute.
            int ret = 0;
            if (el != null)
                {
                string tmp;
                tmp = el.GetAttribute("ID");
                if (tmp != "")
                    {
                    // A present but non-numeric ID such as "A1" makes Convert.ToInt32 throw
                    // FormatException, and a number beyond the int range throws OverflowException.
                    ret = Convert.ToInt32(tmp);
                    }
                }

            return ret;
            }
        /// <summary>
        /// GetAttributeMasterid
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        private int GetAttributeMasterid(XmlElement el)
            {
            // Same scheme as GetAttributeID but for MasterID; ReadMyuPoint uses it to fill each
            // line's MasterId, with 0 for a null element or a missing attribute.
            int ret = 0;
            if (el != null)
                {
                string tmp;
                tmp = el.GetAttribute("MasterID");
                if (tmp != "")
                    {
                    ret = Convert.ToInt32(tmp);
                    }
                }

            return ret;
            }
        /// <summary>
        /// GetIntValue
        /// </summary>
        /// <param name="el"></param>
        /// <param name="Value"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        private int GetAttributeInt32(XmlElement el, string Value, int Default = 0)
            {
            int ret = 0;
            if (el != null)
                {
                string tmp;
                tmp = el.GetAttribute(Value);
                // IsNullOrWhiteSpace treats an attribute made only of spaces like a missing one,
                // so a value such as "  " never reaches the conversion.
                if (!string.IsNullOrWhiteSpace(tmp))
                    {
                    // Trim removes surrounding whitespace first, so " 42 " gives 42; a decimal
                    // value such as "4.2" throws FormatException rather than being rounded.
                    ret = Convert.ToInt32(tmp.Trim());
                    }
                }

            return ret;
            }
        /// <summary>
        /// GetBoolAttribute
        /// </summary>
        /// <param name="el"></param>
        /// <param name="Value"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        private bool GetAttributeBool(XmlElement el, string Value, bool Default = false)
            {
            // Unlike the integer helpers, this one calls HasAttribute on el directly, so el must
            // not be null; only an absent attribute returns Default, which is false unless the
            // caller passes another value.
            if (el.HasAttribute(Value))
                {
                // Convert.ToBoolean accepts "True" or "false" in any letter case, with surrounding
                // whitespace; a value such as "1" or "yes" throws FormatException.
                return Convert.ToBoolean(el.GetAttribute(Value));
                }
            else
                {
                return Default;
                }
            }
        /// <summary>
        /// GetAttribute
        /// </summary>
        /// <param name="el"></param>
        /// <param name="Value"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        private string GetAttribute(XmlElement el, string Value, string Default = null)
            {
            // Only a missing attribute returns Default, null unless the caller passes another
            // value; a present but empty attribute returns "" instead.
            if (el.HasAttribute(Value))
                {
                return el.GetAttribute(Value);
                }
            else
                {
                return Default;
                }
            }
        /// <summary>
        /// GetAttributeDouble
        /// </summary>
        /// <param name="el"></param>
        /// <param name="Value"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        private double GetAttributeDouble(XmlElement el, string Value, double Default = 0.0)
            {
            // GetDoubleAttribute ends up equal to HasAttribute(Value), so it is true exactly when
            // the attribute exists.
            bool GetDoubleAttribute=true ? el.HasAttribute(Value) == true : false;
            // The literal text "Infinity" is handled like a missing attribute, so the caller's
            // fallback value is returned instead of an infinite number.
            if ((GetDoubleAttribute) && (el.GetAttribute(Value)!="Infinity"))
                {

                // Parsed with the shared en-US culture; an empty attribute or text such as "abc"
                // throws FormatException, which outside the header block of LoadDesign propagates
                // out of Load.
                return Convert.ToDouble(el.GetAttribute(Value), Ci);
                }
            return Default;
            }
        /// <summary>
        /// LoadDesign
        /// </summary>
        /// <param name="docE"></param>
        /// <param name="originalFileName"></param>
        /// <returns></returns>

        private MyuDesign LoadDesign(XmlElement docE, string originalFileName)
            {
            // The design is filled in place and returned even when parts of the header could not
            // be read.
            MyuDesign design = new MyuDesign();
            // The header attributes share one try block: the first exception, such as a malformed
            // ModifyDate, skips every later header assignment and leaves those properties as a new
            // MyuDesign has them, while loading of the rest of the file goes on.
            try
                {
                design.ID = GetAttributeID(docE);
                design.ProductNumber = docE.GetAttribute("ProductNumber");
                // ProdNumIsFileName must be a Boolean literal when present; when absent the flag
                // is false.
                design.ProductNumberSameFileName = GetAttributeBool (docE, "ProdNumIsFileName",false);
                design.Designer = docE.GetAttribute("Designer");
                design.Creator = docE.GetAttribute("Creator");
                design.Brand= docE.GetAttribute("Brand");
                // CreateDate and ModifyDate hold OLE Automation date numbers; a missing attribute
                // gives 0.0, which FromOADate still turns into a DateTime instead of failing.
                design.CreateDate = DateTime.FromOADate(GetAttributeDouble(docE, "CreateDate"));
                design.ModifyDate = DateTime.FromOADate(GetAttributeDouble(docE, "ModifyDate"));
                design.Item = docE.GetAttribute("Item");
                design.Season = docE.GetAttribute("Season");
                design.Descript = docE.GetAttribute("Descript");
                design.OrigDesign = docE.GetAttribute("OrigDesign");
                design.FileName = originalFileName.Split('\\').Last();
                }
            catch (Exception)
                {
                }

            // 素材
            XmlNodeList nodes = docE.SelectNodes("Cloth/FabricInfo");
            // Each Cloth/FabricInfo element becomes one MyuFabric in file order; ReadMyuPart later
            // resolves fabric names by ID against this list, so fabrics must be read before parts.
            if (nodes != null)
                {
                foreach (XmlElement e in nodes)
                    {
                    MyuFabric f = ReadFabricInfo(e);
                    design.Fabrics.Add(f);
                    }
                }



            // DigitizingFit is optional; when absent, design.DigitizeFit keeps whatever value
            // MyuDesign gives it.
            if (docE.SelectSingleNode("DigitizingFit") != null)
                {
                MyuDigitizeFit d = ReadDigitizeFit(docE.SelectSingleNode("DigitizingFit"));
                design.DigitizeFit = d;
                }
            // The Size element is required, because ReadMyuSize reads its attributes without a
            // null test; it is stored on the design below before any part is read, since
            // ReadMyuSizeIndexText resolves part sizes through design.Size.
            MyuSize size = ReadMyuSize(docE.SelectSingleNode("Size"));

            // Without a GradingInfo element ReadMyuInfo returns its built-in template, so
            // commonPartInfo is never null; parts without private info copy alignment, direction
            // and text from it.
            MyuPartInfo commonPartInfo = ReadMyuInfo(docE.SelectSingleNode("GradingInfo"));
            // The header's product number and short file name are placed on the shared info;
            // ReadMyuPart sets the same two values again on every per-part info.
            commonPartInfo.ProductNumber = design.ProductNumber;
            commonPartInfo.FileName = design.FileName;
            design.commonPartInfo = commonPartInfo;

            design.Size = size;
            // When several Views elements exist, each one replaces design.Views, so only the last
            // one read is kept.
            XmlNodeList viewNodes = docE.SelectNodes("Views");
            if (viewNodes != null)
                {
                foreach (XmlElement viewE in viewNodes)
                    {
                    MyuViews view = new MyuViews();
                    // CurrentViewIdx and ScaleViewType go through GetAttributeInt32, so blank
                    // values count as missing and surrounding spaces are trimmed.
                    view.currentView = GetAttributeInt32(viewE, "CurrentViewIdx", 1);
                    view.ScaleviewType = GetAttributeInt32(viewE, "ScaleViewType", 1);
                    XmlNodeList partViewNodes = viewE.SelectNodes("PartView");
                    if (partViewNodes != null)
                        {
                        foreach (XmlElement partViewE in partViewNodes)
                            {
                            // One MyuView is built per PartView element and appended in document
                            // order.
                            MyuView pview = ReadMyuView(partViewE);
                            view.Views.Add(pview);
                            }
                        }
                    design.Views = view;
                    }
                }

            // Parts are read after fabrics, size and shared info because ReadMyuPart reads all
            // three from the design.
            XmlNodeList partNodes = docE.SelectNodes("PartInfo");
            if (partNodes != null)
                {
                foreach (XmlElement e in partNodes)
                    {
                    // Clearing here limits the line-ID list to lines of the part about to be read,
                    // so a Sew element can only match source lines of its own part.
                    ArySrcid.Clear();
                    MyuPart part = ReadMyuPart(e, design);
                    design.Parts.Add(part);
                    }
                }

            // Grading regions are read last and use nothing from the parts; their cut-line points
            // still pass through ReadMyuPoint and add IDs to ArySrcid, but no Sew element is read
            // after them.
            XmlNodeList grRegionNodes = docE.SelectNodes("GrRegion");
            if (grRegionNodes != null)
                {
                foreach (XmlElement e in grRegionNodes)
                    {
                    MyuGrRegion region = ReadMyuGrRegion(e);
                    design.GrRegions.Add(region);
                    }
                }



            // LoadDesign leaves FileName as the short name; Load replaces it with the full path
            // afterwards.
            return design;
            }
        /// <summary>
        /// ReadDigitizeFit(Read position to display when digitizing)
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public MyuDigitizeFit ReadDigitizeFit(XmlNode node)
            {
            // Attributes is null only for nodes that cannot carry attributes; for an element all
            // four of X1, Y1, X2 and Y2 must exist, since GetNamedItem returns null for a missing
            // one and reading its Value then throws.
            if (node.Attributes != null)
                {
                MyuDigitizeFit digitizeFit = new MyuDigitizeFit();
                // Each corner coordinate is parsed with the shared en-US culture, the same as in
                // GetAttributeDouble.
                digitizeFit.X1 = Convert.ToDouble(node.Attributes.GetNamedItem("X1").Value, Ci);
                digitizeFit.Y1 = Convert.ToDouble(node.Attributes.GetNamedItem("Y1").Value, Ci);
                digitizeFit.X2 = Convert.ToDouble(node.Attributes.GetNamedItem("X2").Value, Ci);
                digitizeFit.Y2 = Convert.ToDouble(node.Attributes.GetNamedItem("Y2").Value, Ci);
                return digitizeFit;
                }
            // A node without attributes gives null, and LoadDesign stores that result as it is.
            return null;
            }
        /// <summary>
        /// ReadMyuInfo(Read the information of text items)
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private MyuPartInfo ReadMyuInfo(XmlNode e)
            {
            // The StringBuilder collects one line per info entry; its final text becomes
            // infoString, each line ended by Environment.NewLine because AppendLine is used.
            MyuPartInfo partInfo = new MyuPartInfo();
            StringBuilder sb = new StringBuilder();
            if (e != null)
                {
                if (e.Attributes != null)
                    {
                    // Ver is optional; when absent, partInfo.Ver keeps the value a new MyuPartInfo
                    // starts with.
                    if (e.Attributes["Ver"] != null && !System.ObjectExtensions.IsNullOrDBNull(e.Attributes["Ver"]))
                        {
                        partInfo.Ver = Convert.ToInt32(e.Attributes["Ver"].Value);
                        }
                    // TextPos and TextDir are required once the node has attributes, because the
                    // attribute indexer returns null for a missing name and reading Value then
                    // throws; both must be integer text.
                    partInfo.textAlign = Convert.ToInt32(e.Attributes["TextPos"].Value);
                    partInfo.textDir = Convert.ToInt32(e.Attributes["TextDir"].Value);
                    }
                // Info children are taken in document order, and each one becomes one line of the
                // text block.
                XmlNodeList InfoLineNodes = e.SelectNodes("Info");
                if (InfoLineNodes != null)
                    {
                    foreach (XmlElement infoLineNode in InfoLineNodes)
                        {
                        // Each Info needs a Value attribute, since GetAttribute returns null for a
                        // missing one and Replace would then throw; the marker @LR is removed
                        // wherever it occurs, so "A@LRB" becomes "AB".
                        sb.AppendLine(GetAttribute(infoLineNode, "Value", null).Replace(@"@LR", ""));
                        }
                    }
                }
            else
                {
                // Without a GradingInfo node a built-in template is used: version 0, alignment 1,
                // direction 0 and four fixed lines whose @ tokens are stored as written in
                // infoString.
                partInfo.Ver = 0;
                partInfo.textAlign = 1;
                partInfo.textDir = 0;
                sb.AppendLine(@"@PARTNAME");
                sb.AppendLine(@"%MYKR   :@FILENAME");
                sb.AppendLine(@"%ITEMPNT:@ITEMPNT");
                sb.AppendLine(@"MYKL    :@FILENAME");
                }
            partInfo.infoString = sb.ToString();
            return partInfo;
            }
        /// <summary>
        /// ReadMyuGrRegion(Read border information for each group)
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private MyuGrRegion ReadMyuGrRegion(XmlElement e)
            {
            // Reads the region's grid limits, its two corner coordinates, its base points and its
            // cut lines, all from attributes and child elements of the GrRegion element.
            MyuGrRegion grRegion = new MyuGrRegion();
            grRegion.ID = GetAttributeID(e);
            // The column and row limits go through GetAttributeInt32, so a blank value is handled
            // like a missing one.
            grRegion.MasterCol = GetAttributeInt32(e, "MasterCol", 1);
            grRegion.MasterRow = GetAttributeInt32(e, "MasterRow", 1);
            grRegion.MaxCol = GetAttributeInt32(e, "MaxCol", 1);
            grRegion.MaxRow = GetAttributeInt32(e, "MaxRow", 1);
            grRegion.MinRow = GetAttributeInt32(e, "MinRow", 1);
            grRegion.X1 = GetAttributeDouble(e, "X1", 0.0);
            grRegion.Y1 = GetAttributeDouble(e, "Y1", 0.0);
            grRegion.X2 = GetAttributeDouble(e, "X2", 0.0);
            grRegion.Y2 = GetAttributeDouble(e, "Y2", 0.0);
            // Each GrBasePnt element gives an ID and an X/Y position, kept in file order.
            XmlNodeList grNodes = e.SelectNodes("GrBasePnt");
            if (grNodes != null)
                {
                foreach (XmlElement grNode in grNodes)
                    {
                    MyuGrBasepnt basepoint = new MyuGrBasepnt();
                    basepoint.ID = GetAttributeID(grNode);
                    basepoint.X = GetAttributeDouble(grNode, "X", 0.0);
                    basepoint.Y = GetAttributeDouble(grNode, "Y", 0.0);
                    grRegion.GrBasePoints.Add(basepoint);
                    }
                }
            // Cut lines sit one level down under a GrCutLine wrapper; a GrCutLine directly under
            // GrRegion with no nested GrCutLine adds nothing.
            XmlNodeList grCutLines = e.SelectNodes("GrCutLine/GrCutLine");
            if (grCutLines != null)
                {
                foreach (XmlElement cutline in grCutLines)
                    {
                    grRegion.GrCutLine.Add(ReadMyuGrCutline(cutline));
                    }
                }
            return grRegion;
            }
        /// <summary>
        /// ReadMyuGrCutline(Read the grading cut lines for each group)
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private MyuGrCutline ReadMyuGrCutline(XmlElement e)
            {
            MyuGrCutline retGrCutline = new MyuGrCutline();
            // Rules are nested as CutLineRule/CutLineRule and points as GrPoint/GrPoint; every
            // rule and every point list is kept in file order.
            XmlNodeList rules = e.SelectNodes("CutLineRule/CutLineRule");
            if (rules != null)
                {
                foreach (XmlElement rule in rules)
                    {
                    retGrCutline.CutLineRules.Add(ReadCutlineRule(rule));
                    }
                }
            XmlNodeList pointNodes = e.SelectNodes("GrPoint/GrPoint");
            if (pointNodes != null)
                {
                foreach (XmlElement pointE in pointNodes)
                    {
                    // Each GrPoint is read as a whole line through ReadMyuPoint, so its ID is also
                    // added to ArySrcid.
                    retGrCutline.Lines.Add(ReadMyuPoint(pointE));
                    }
                }
            return retGrCutline;
            }
        /// <summary>
        /// ReadCutlineRule(Read a cut line rule)
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private MyuCutLineRule ReadCutlineRule(XmlElement e)
            {
            MyuCutLineRule retCutLineRule = new MyuCutLineRule();
            retCutLineRule.Gtyp = GetAttributeInt32(e, "Gtyp", 1);
            // Name goes through GetAttribute, so a missing Name stays null while an empty one is
            // "".
            retCutLineRule.Name = GetAttribute(e, "Name");
            retCutLineRule.Type = GetAttributeInt32(e, "Type", 1);
            retCutLineRule.GPos = GetAttributeInt32(e, "GPos", 1);
            retCutLineRule.Pos = GetAttributeInt32(e, "Pos", 1);
            // The coordinate values use GetAttributeDouble, so absent attributes and the text
            // "Infinity" both give 0.0.
            retCutLineRule.MidX = GetAttributeDouble(e, "MidX", 0.0);
            retCutLineRule.OrgX = GetAttributeDouble(e, "OrgX", 0.0);
            retCutLineRule.OrgY = GetAttributeDouble(e, "OrgY", 0.0);
            retCutLineRule.X = GetAttributeDouble(e, "X", 0.0);
            retCutLineRule.Y = GetAttributeDouble(e, "Y", 0.0);

            // Pitch elements are direct children of the rule and each becomes one distance and
            // angle pair in file order.
            XmlNodeList
                pitches = e.SelectNodes("Pitch");
            if (pitches != null)
                {
                foreach (XmlElement pitchS in pitches)
                    {
                    retCutLineRule.Pitches.Add(ReadMyuPitch(pitchS));
                    }
                }
            return retCutLineRule;
            }
        /// <summary>
        /// ReadMyuPitch(Read a pitch of a cut line rule)
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private MyuPitch ReadMyuPitch(XmlElement p)
            {
            MyuPitch retPitch = new MyuPitch();
            // Both values fall back to 0.0 when the attribute is absent or reads "Infinity".
            retPitch.Dist = GetAttributeDouble(p, "Dist", 0.0);
            retPitch.Angle = GetAttributeDouble(p, "Angle", 0.0);
            return retPitch;
            }
        /// <summary>
        /// ReadMyuView(Reading the display information for each part)
        /// </summary>
        /// <param name="viewE"></param>
        /// <returns></returns>
        private MyuView ReadMyuView(XmlElement viewE)
            {
            // Builds the display state for one part view: centre, scale, the current size cell and
            // range, and one enabled flag per SizeEnabled child.
            MyuView retView = new MyuView();
            retView.CenterX = GetAttributeDouble(viewE, "CenterX", 0.0);
            retView.CenterY = GetAttributeDouble(viewE, "CenterY", 0.0);
            retView.curSizeColIdx = GetAttributeInt32(viewE, "CurSizeColIdx", 1);
            retView.CurSizeRowIdx = GetAttributeInt32(viewE, "CurSizeRowIdx", 1);
            // IsSizeRow and ViewAuxLine are false when the attribute is absent.
            retView.isSizeRow = GetAttributeBool(viewE, "IsSizeRow");
            // A missing ScaleRate gives a scale of 0.0, so a consumer dividing by Scale must
            // handle that value.
            retView.Scale = GetAttributeDouble(viewE, "ScaleRate", 0.0);
            retView.sizeCur = GetAttributeInt32(viewE, "SizeCur", 1);
            retView.sizeEnd = GetAttributeInt32(viewE, "SizeEnd", 1);
            retView.sizeIdx = GetAttributeInt32(viewE, "SizeIdx", 1);
            retView.sizeStart = GetAttributeInt32(viewE, "SizeStart", 1);
            retView.auxLine = GetAttributeBool(viewE, "ViewAuxLine");
            XmlNodeList sizeLimitNodes = viewE.SelectNodes("SizeEnabled");
            if (sizeLimitNodes != null)
                {
                foreach (XmlElement sizeLimitNode in sizeLimitNodes)
                    {
                    // Each SizeEnabled child needs an Enabled attribute, or its entry is false;
                    // the list order follows the file.
                    retView.SizeEnableds.Add(GetAttributeBool(sizeLimitNode, "Enabled"));
                    }
                }
            return retView;
            }
        /// <summary>
        /// ReadMyuSizeIndexText(Read the Size Index)
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="design"></param>
        /// <returns></returns>
        private string ReadMyuSizeIndexText(int idx, MyuDesign design)
            {
            // srIdx and scIdx start at 0, so a size number that matches no index entry is named
            // after row 0 and column 0.
            int srIdx = 0;
            int scIdx = 0;
            // The loop does not stop at a match: when several entries share the same value, the
            // last one in the list decides the row and column.
            foreach (MyuSizeIndex myuSizeIndex in design.Size.Indexes)
                {
                if (idx == myuSizeIndex.value)
                    {
                    scIdx = myuSizeIndex.col;
                    srIdx = myuSizeIndex.row;
                    }
                }
            // Row name first, then column name, with no separator: value 3 mapped to row 1 and
            // column 2, with RowNames[1] "Tall" and ColNames[2] "M", gives "TallM"; an index past
            // either list throws ArgumentOutOfRangeException, which ReadMyuPart catches.
            return design.Size.RowNames[srIdx].name.ToString() + design.Size.ColNames[scIdx].name.ToString();
            }
        /// <summary>
        /// ReadFabricInfo(Extract Texture Information)
        /// </summary>
        /// <param name="fabricInfoElement"></param>
        /// <returns></returns>
        private MyuFabric ReadFabricInfo(XmlElement fabricInfoElement)
            {
            // Only ID and FabricName are kept; ReadMyuPart finds a fabric's name by matching
            // MyuFabricInfo.NameID against this ID.
            MyuFabric retFabric = new MyuFabric();
            retFabric.ID = GetAttributeID(fabricInfoElement);
            retFabric.Name = GetAttribute(fabricInfoElement, "FabricName");
            return retFabric;
            }

        /// <summary>
        /// ReadMyuSize(Reading Size Information)
        /// </summary>
        /// <param name="sizeNode"></param>
        /// <returns></returns>
        private MyuSize ReadMyuSize(XmlNode sizeNode)
            {
            MyuSize retSize = new MyuSize();
            // LastIndex, MasterRow and MasterCol are required: GetNamedItem returns null for a
            // missing one and reading Value then throws, and a null sizeNode fails the same way.
            retSize.LastIndex = Convert.ToInt32(sizeNode.Attributes.GetNamedItem("LastIndex").Value);
        retSize.MasterRow = Convert.ToInt32(sizeNode.Attributes.GetNamedItem("MasterRow").Value);
            retSize.MasterCol = Convert.ToInt32(sizeNode.Attributes.GetNamedItem("MasterCol").Value);
            // Each SizeIndex entry maps one size number (Value) to a row and column of the name
            // grid; ReadMyuSizeIndexText searches this list.
            XmlNodeList indexNodes = sizeNode.SelectNodes("SizeIndex/SizeIndex");
            if (indexNodes != null)
                {
                foreach (XmlElement indexNode in indexNodes)
                    {
                    MyuSizeIndex index = new MyuSizeIndex();
                    index.col = GetAttributeInt32(indexNode, "Col", 1);
                    index.row = GetAttributeInt32(indexNode, "Row", 1);
                    index.value = GetAttributeInt32(indexNode, "Value", 1);
                    retSize.Indexes.Add(index);
                    }
                }
            // The position of each name in ColNames is the column index used by
            // ReadMyuSizeIndexText, so the file order of SizeName elements matters.
            XmlNodeList colNodes = sizeNode.SelectNodes("SizeNameCol/SizeName");
            if (colNodes != null)
                {
                foreach (XmlElement colNode in colNodes)
                    {
                    MyuSizeColName colName = new MyuSizeColName();
                    colName.name = GetAttribute(colNode, "Name");
                    retSize.ColNames.Add(colName);
                    }
                }
            // The same rule holds for rows: list position in RowNames is the row index.
            XmlNodeList rowNodes = sizeNode.SelectNodes("SizeNameRow/SizeName");
            if (rowNodes != null)
                {
                foreach (XmlElement rowNode in rowNodes)
                    {
                    MyuSizeRowName rowName = new MyuSizeRowName();
                    rowName.name = GetAttribute(rowNode, "Name");
                    retSize.RowNames.Add(rowName);
                    }
                }
            return retSize;
            }
        /// <summary>
        /// ReadMyuPart(Extract part from top element node)
        /// </summary>
        /// <param name="partElement"></param>
        /// <param name="design"></param>
        /// <returns></returns>
        private MyuPart ReadMyuPart(XmlElement partElement, MyuDesign design)
            {

        // Scalar attributes come first; IsPrivateInfo decides below whether the part uses its own
        // text info or the shared one, and infoX1 to infoY3 later place and size the generated
        // info text.
        MyuPart myuPart = new MyuPart
        {
        ID = GetAttributeID(partElement),
        masterId = GetAttributeInt32(partElement, "MasterID", 1),
        Layer = GetAttributeInt32(partElement, "Layer", 1),
        Size = GetAttributeInt32(partElement, "Size", 1),
        X = GetAttributeDouble(partElement, "X", 0.0),
        Y = GetAttributeDouble(partElement, "Y", 0.0),
        LoopStat = GetAttributeInt32(partElement, "LoopStat", 1),
        isShowInfo = GetAttributeBool(partElement, "IsShowInfo", false),
        name = GetAttribute(partElement, "PartName", null),
        isPrivateInfo = GetAttributeBool(partElement, "IsPrivateInfo", false),
        isSetMirror = GetAttributeBool(partElement, "IsSetMirror", false),
        mirrorX1 = GetAttributeDouble(partElement, "MirrorX1", 0.0),
        mirrorY1 = GetAttributeDouble(partElement, "MirrorY1", 0.0),
        mirrorX2 = GetAttributeDouble(partElement, "MirrorX2", 0.0),
        mirrorY2 = GetAttributeDouble(partElement, "MirrorY2", 0.0),
        infoX1 = GetAttributeDouble(partElement, "InfoX1", 0.0),
        infoY1 = GetAttributeDouble(partElement, "InfoY1", 0.0),
        infoX2 = GetAttributeDouble(partElement, "InfoX2", 0.0),
        infoY2 = GetAttributeDouble(partElement, "InfoY2", 0.0),
        infoX3 = GetAttributeDouble(partElement, "InfoX3", 0.0),
        infoY3 = GetAttributeDouble(partElement, "InfoY3", 0.0)
        };
        // Fabric uses are read before positions, because the fabric lookup done for each position
        // walks this list.
        XmlNodeList infoNodes = partElement.SelectNodes("FabricUse/FabricUse");
        if (infoNodes != null)
        {
            foreach (object obj in infoNodes)
            {
                XmlElement infoE = (XmlElement)obj;
                MyuFabricInfo infoEx = this.ReadFabricInfoEx(infoE);
                myuPart.FabricInfos.Add(infoEx);
            }
        }
        // With private info, ReadMyuInfo reads a nested PartInfo element, or the built-in template
        // if none exists; otherwise only alignment, direction and text are copied from
        // commonPartInfo and the other fields stay as a new MyuPartInfo has them.
        MyuPartInfo myuPartInfo = new MyuPartInfo();
        if (myuPart.isPrivateInfo)
        {
            myuPartInfo = this.ReadMyuInfo(partElement.SelectSingleNode("PartInfo"));
        }
        else
        {
            myuPartInfo.textAlign = design.commonPartInfo.textAlign;
            myuPartInfo.textDir = design.commonPartInfo.textDir;
            myuPartInfo.infoString = design.commonPartInfo.infoString;
        }
        // These three assignments follow both branches, so private and shared info alike carry the
        // product number, short file name and part name.
        myuPartInfo.ProductNumber = design.ProductNumber;
        myuPartInfo.FileName = design.FileName;
        myuPartInfo.PartName = myuPart.name;
        // Comment is the inner text of the Comment child, or "" when there is none.
        myuPart.Comment = this.ReadComment(partElement.SelectSingleNode("Comment"));
        XmlNodeList posNodes = partElement.SelectNodes("PlotInfoPos/PlotInfoPos");
        if (posNodes != null)
        {
            foreach (object obj2 in posNodes)
            {
                XmlElement infoPosEx = (XmlElement)obj2;
                MyuPos pos = this.ReadMyuPos(infoPosEx);
                // Only positions with no Arrange attribute or with Arrange "*" are kept; any other
                // value drops the position, with its text info, from myuPart.Poss.
                if (pos.Arrange == null || string.Compare(pos.Arrange, "*", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // Each kept position gets its own MyuPartInfo filled from myuPartInfo, so the
                    // fabrics and size set below go onto this object and not onto myuPartInfo.
                    MyuPartInfo userInfo = new MyuPartInfo
                    {
                        BaseAngle = myuPartInfo.BaseAngle,
                        Size = myuPartInfo.Size,
                        Color = myuPartInfo.Color,
                        FileName = myuPartInfo.FileName,
                        Font = myuPartInfo.Font,
                        HOrigin = myuPartInfo.HOrigin,
                        Height = myuPartInfo.Height,
                        ID = myuPartInfo.ID,
                        IsInfo = myuPartInfo.IsInfo,
                        IsVertical = myuPartInfo.IsVertical,
                        Locale = myuPartInfo.Locale,
                        PartName = myuPartInfo.PartName,
                        Pitch = myuPartInfo.Pitch,
                        PitchRow = myuPartInfo.PitchRow,
                        ProductNumber = myuPartInfo.ProductNumber,
                        SlantAngle = myuPartInfo.SlantAngle,
                        Text = myuPartInfo.Text,
                        VOrigin = myuPartInfo.VOrigin,
                        X = myuPartInfo.X,
                        X1 = myuPartInfo.X1,
                        X2 = myuPartInfo.X2,
                        Y = myuPartInfo.Y,
                        Y1 = myuPartInfo.Y1,
                        Y2 = myuPartInfo.Y2,
                        infoString = myuPartInfo.infoString,
                        textAlign = myuPartInfo.textAlign,
                        textDir = myuPartInfo.textDir,
                        Ver = myuPartInfo.Ver
                    };
                    // ColorIdx of the position selects fabric uses: one with GroupID 0 matches by
                    // its own ID, any other by its GroupID; NameID then finds the design fabric.
                    // Example: ColorIdx 2, use {ID 2, GroupID 0, NameID 5, Count 1} and fabric {ID
                    // 5, "Wool"} add ("Wool", 1).
                    int colorInfo = pos.FabricID;
                    try
                    {
                        foreach (MyuFabricInfo fabricUse in myuPart.FabricInfos)
                        {
                            if (fabricUse.GroupID == 0)
                            {
                                if (fabricUse.ID == colorInfo)
                                {
                                    foreach (MyuFabric fabric in design.Fabrics)
                                    {
                                        if (fabric.ID == fabricUse.NameID)
                                        {
                                            userInfo.AddFabric(fabric.Name, fabricUse.Count);
                                            // The inner loop stops at the first fabric with that
                                            // ID, but the outer loop goes on, so several matching
                                            // uses each add a fabric.
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (fabricUse.GroupID == colorInfo)
                            {
                                foreach (MyuFabric fabric2 in design.Fabrics)
                                {
                                    if (fabric2.ID == fabricUse.NameID)
                                    {
                                        userInfo.AddFabric(fabric2.Name, fabricUse.Count);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // When the lookup throws ArgumentOutOfRangeException, the fabric text
                        // falls back to the FabricID of the part's first position already added,
                        // as a number string with count 1; fabrics added before the exception
                        // remain.
                        userInfo.AddFabric(myuPart.Poss.First<MyuPos>().FabricID.ToString(), 1);
                    }
                    try
                    {
                        // Turns the part's size number into row name plus column name; when that
                        // indexing throws, the plain number is used instead, e.g. "3".
                        userInfo.Size = this.ReadMyuSizeIndexText(myuPart.Size, design);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        userInfo.Size = myuPart.Size.ToString();
                    }
                    // Both values are taken from userInfo before Text is set, and they feed the
                    // pitch and height computation below.
                    double tmpMaxRow = userInfo.GetRowCount();
                    double tmpMaxLength = userInfo.GetMaxLength();
                    userInfo.Text = userInfo.GetPartInfo();
                    userInfo.Pitch = 0.25;
                    userInfo.PitchRow = 0.4283333333333333;
                    userInfo.Locale = 0;
                    // Font always comes from the shared info, even for a part with private info.
                    userInfo.Font = design.commonPartInfo.Font;
                    // HOrigin follows the alignment read from TextPos, or 1 from the template;
                    // VOrigin is fixed to 1.
                    userInfo.HOrigin = userInfo.textAlign;
                    userInfo.VOrigin = 1;
                    // The three info points of the part become the text frame: the distance from
                    // point 1 to point 2 is used as the width and from point 1 to point 3 as the
                    // height below.
                    userInfo.X = myuPart.infoX1;
                    userInfo.Y = myuPart.infoY1;
                    userInfo.X1 = myuPart.infoX2;
                    userInfo.Y1 = myuPart.infoY2;
                    userInfo.X2 = myuPart.infoX3;
                    userInfo.Y2 = myuPart.infoY3;
                    userInfo.IsInfo = true;
                    // Both lengths are Euclidean distances from info point 1, taken as the Length
                    // of the Vector that WPF Point subtraction returns.
                    double height = (new Point(myuPart.infoX1, myuPart.infoY1) - new Point(myuPart.infoX2, myuPart.infoY2)).Length;
                    double infoHeight = (new Point(myuPart.infoX1, myuPart.infoY1) - new Point(myuPart.infoX3, myuPart.infoY3)).Length;
                    // Example: points (0,0), (10,0) and (0,6) with a row value of 3 and a length
                    // value of 20 give height 10, infoHeight 6, verticalPitch 2 and hirizonPitch
                    // 0.5.
                    double verticalPitch = infoHeight / tmpMaxRow;
                    double hirizonPitch = height / tmpMaxLength;

                    userInfo.Height = Math.Min(hirizonPitch, verticalPitch);
                    // For Ver 0 the vertical pitch is doubled (divided by 0.5) before comparing;
                    // in the example the result is min(0.5, 4) = 0.5, but with hirizonPitch 5 it
                    // would be min(5, 4) = 4 instead of min(5, 2) = 2.
                    if (userInfo.Ver == 0)
                    {
                        userInfo.Height = Math.Min(hirizonPitch, verticalPitch / 0.5);
                    }
                    else
                    {
                        userInfo.Height = Math.Min(hirizonPitch, verticalPitch);
                    }
                    // PitchRow gives row spacing as a multiple of character height: 6 / 3 / 0.5 =
                    // 4 in the example.
                    userInfo.PitchRow = infoHeight / tmpMaxRow / userInfo.Height;
                    // The position keeps a back reference to its part, and is added to the part
                    // only after its info text is complete.
                    pos.PartInfo = userInfo;
                    pos.ParentPart = myuPart;
                    myuPart.Poss.Add(pos);
                }
            }
        }
        // PlotInfoLine/PlotLine elements become the part's lines in file order; each line ID joins
        // ArySrcid so that Sew elements read later can refer to it.
        XmlNodeList lineNodes = partElement.SelectNodes("PlotInfoLine/PlotLine");
        if (lineNodes != null)
        {
            foreach (object obj3 in lineNodes)
            {
                XmlElement lineE = (XmlElement)obj3;
                MyuLine line = this.ReadMyuPoint(lineE);
                myuPart.Lines.Add(line);
            }
        }
        // Each PlotInfoGrain becomes a MyuGrain with its edge-point pairs, lines and arrows.
        XmlNodeList grainNodes = partElement.SelectNodes("PlotInfoGrain/PlotInfoGrain");
        if (grainNodes != null)
        {
            foreach (object obj4 in grainNodes)
            {
                XmlElement grainNode = (XmlElement)obj4;
                myuPart.Grains.Add(this.ReadMyuGrain(grainNode));
            }
        }
        // Contraction, Cross and Extend elements are read in this order, each through its own
        // reader and appended in file order.
        XmlNodeList contractionNodes = partElement.SelectNodes("Contraction");
        if (contractionNodes != null)
        {
            foreach (object obj5 in contractionNodes)
            {
                XmlElement myuContractionE = (XmlElement)obj5;
                MyuContraction myuContraction = this.ReadMyuContraction(myuContractionE);
                myuPart.Contractions.Add(myuContraction);
            }
        }
        XmlNodeList crossNodes = partElement.SelectNodes("Cross");
        if (crossNodes != null)
        {
            foreach (object obj6 in crossNodes)
            {
                XmlElement crossE = (XmlElement)obj6;
                MyuCrossmark crossMark = this.ReadMyuCross(crossE);
                myuPart.CrossMarks.Add(crossMark);
            }
        }
        XmlNodeList extendNodes = partElement.SelectNodes("Extend");
        if (extendNodes != null)
        {
            foreach (object obj7 in extendNodes)
            {
                XmlElement extendE = (XmlElement)obj7;
                MyuExtend myuExtend = this.ReadMyuExtend(extendE);
                myuPart.Extends.Add(myuExtend);
            }
        }
        // Each Gatherd child becomes a MyuGather with wave height, wave length and lines.
        foreach (object obj8 in partElement.SelectNodes("Gatherd"))
        {
            XmlElement myuGatherE = (XmlElement)obj8;
            MyuGather myueGather = this.ReadMyuGather(myuGatherE);
            myuPart.Gathers.Add(myueGather);
        }
        // OpenHead elements are read as MyuArrowHead values with lines and arrows.
        foreach (object obj9 in partElement.SelectNodes("OpenHead"))
        {
            XmlElement arrowheadE = (XmlElement)obj9;
            MyuArrowHead myuArrowHead = this.ReadMyuArrowHead(arrowheadE);
            myuPart.ArrowHeads.Add(myuArrowHead);
        }
        // Joint elements are read as MyuPadding values.
        foreach (object obj10 in partElement.SelectNodes("Joint"))
        {
            XmlElement paddingE = (XmlElement)obj10;
            MyuPadding myuPadding = this.ReadMyuPadding(paddingE);
            myuPart.Paddings.Add(myuPadding);
        }
        // BustPoint, HangingHole and Drill elements follow, each with its own position attributes
        // and lines.
        foreach (object obj11 in partElement.SelectNodes("BustPoint"))
        {
            XmlElement bustPointE = (XmlElement)obj11;
            MyuBustPoint myuBustPoint = this.ReadMyuBustPoint(bustPointE);
            myuPart.Bustpoints.Add(myuBustPoint);
        }
        foreach (object obj12 in partElement.SelectNodes("HangingHole"))
        {
            XmlElement hangingHoleE = (XmlElement)obj12;
            MyuHangingHole hangingHole = this.ReadMyuHangingHole(hangingHoleE);
            myuPart.HangingHoles.Add(hangingHole);
        }
        foreach (object obj13 in partElement.SelectNodes("Drill"))
        {
            XmlElement DrillNode = (XmlElement)obj13;
            MyuDrill myuDrill = this.ReadMyuDrill(DrillNode);
            myuPart.Drills.Add(myuDrill);
        }
        // Mold elements are read as MyuNotch values.
        foreach (object obj14 in partElement.SelectNodes("Mold"))
        {
            XmlElement moldE = (XmlElement)obj14;
            MyuNotch myuNotch = this.ReadMyuNotch(moldE);
            myuPart.Notches.Add(myuNotch);
        }
        // Stitch, Button and Seam elements are read next; their lines also add IDs to ArySrcid
        // before Sew is read.
        foreach (object obj15 in partElement.SelectNodes("Stitch"))
        {
            XmlElement stitchE = (XmlElement)obj15;
            myuPart.Stitchses.Add(this.ReadMyuStitch(stitchE));
        }
        foreach (object obj16 in partElement.SelectNodes("Button"))
        {
            XmlElement buttonE = (XmlElement)obj16;
            myuPart.Buttons.Add(this.ReadMyuButton(buttonE));
        }
        foreach (object obj17 in partElement.SelectNodes("Seam"))
        {
            XmlElement seamE = (XmlElement)obj17;
            myuPart.Seams.Add(this.ReadMyuSeam(seamE));
        }
        // Sew comes after every kind above that carries lines, so ArySrcid already holds this
        // part's line, grain, contraction, cross, extend, gather, arrowhead, padding, bust point,
        // hole, drill, notch, stitch, button, seam and dimension line IDs; Link cut lines, read
        // afterwards, cannot be matched by a SrcId.
        foreach (object obj18 in partElement.SelectNodes("Sew"))
        {
            XmlElement sewE = (XmlElement)obj18;
            myuPart.Sews.Add(this.ReadSewLines(sewE));
        }
        // Each Link element becomes a MyuLinkMark with its centre, two radii and cut lines.
        foreach (object obj19 in partElement.SelectNodes("Link"))
        {
            XmlElement linkE = (XmlElement)obj19;
            myuPart.LinkMarks.Add(this.ReadMyuLinkMark(linkE));
        }
        // ExceptMirrorNode is optional; each Except child under it contributes only its ID.
        XmlNode ExceptMirrorNodes = partElement.SelectSingleNode("ExceptMirrorNode");
        if (ExceptMirrorNodes != null)
        {
            foreach (object obj20 in ExceptMirrorNodes.SelectNodes("Except"))
            {
                XmlElement shapeBaseE = (XmlElement)obj20;
                if (shapeBaseE != null)
                {
                    myuPart.ExceptMirror.Shapes.Add(this.ReadMyuExceptShape(shapeBaseE));
                }
            }
        }
        // Free texts are read last; ReadMyuText marks them with IsInfo false, unlike the generated
        // info texts on positions, which are marked true.
        foreach (object obj21 in partElement.SelectNodes("Text"))
        {
            XmlElement textE = (XmlElement)obj21;
            myuPart.Texts.Add(this.ReadMyuText(textE));
        }
        // The part is returned to LoadDesign, which adds it to design.Parts in file order.
        return myuPart;
            }

        private string ReadComment(XmlNode commentElm)
            {
            // Returns the combined text content of the node and its descendants, or "" when the
            // node is missing.
            string comment = "";
            if (commentElm != null)
                {
                comment = commentElm.InnerText;
                }
            return comment;
            }
        /// <summary>
        /// 補正ノードから補正形状要素を読み込む
        /// </summary>
        /// <param name="shapeBaseE"></param>
        /// <returns></returns>
        private MyuExceptShape ReadMyuExceptShape(XmlElement shapeBaseE)
            {
            // A null element throws ArgumentNullException; otherwise only the ID is read.
            if (shapeBaseE == null)
                {
                throw new ArgumentNullException(nameof(shapeBaseE));
                }
            MyuExceptShape myuExceptShape = new MyuExceptShape();
            myuExceptShape.Id = GetAttributeID(shapeBaseE);
            return myuExceptShape;
            }
        private MyuFabricInfo ReadFabricInfoEx(XmlElement fabricUseElolment)
            {
            // A null element throws ArgumentNullException before any attribute is read.
            if (fabricUseElolment == null)
                {
                throw new System.ArgumentNullException(nameof(fabricUseElolment));
                }
            MyuFabricInfo fabricInfo = new MyuFabricInfo();
            fabricInfo.ID = GetAttributeID(fabricUseElolment);
            // GroupID, NameID, Count and Dir use GetAttributeInt32; a GroupID of 0 is the case in
            // which ReadMyuPart matches the entry by its ID instead of by group.
            fabricInfo.GroupID = GetAttributeInt32(fabricUseElolment, "GroupID");
            fabricInfo.NameID = GetAttributeInt32(fabricUseElolment, "NameID");
            fabricInfo.Count = GetAttributeInt32(fabricUseElolment, "Count");
            fabricInfo.Dir= GetAttributeInt32(fabricUseElolment, "Dir");
            return fabricInfo;
            }
        private MyuContraction ReadMyuContraction(XmlElement contractionE)
            {
            // Line children are read before Arrow children, each list in file order; ReadMyuExtend
            // and ReadMyuArrowHead follow the same two-list shape.
            MyuContraction retContraction = new MyuContraction();
            retContraction.Id = GetAttributeID(contractionE);
            XmlNodeList lineNodes = contractionE.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retContraction.Lines.Add(line);
                    }
                }
            XmlNodeList arrowNodes = contractionE.SelectNodes("Arrow");
            if (arrowNodes != null)
                {
                foreach (XmlElement arrowE in arrowNodes)
                    {
                    MyuArrow arrow = ReadMyuArrow(arrowE);
                    retContraction.Arrows.Add(arrow);
                    }
                }
            return retContraction;
            }
        private MyuExtend ReadMyuExtend(XmlElement extendE)
            {
            // Same Line-then-Arrow scheme as ReadMyuContraction, storing into a MyuExtend.
            MyuExtend retExtend = new MyuExtend();
            retExtend.Id = GetAttributeID(extendE);
            XmlNodeList lineNodes = extendE.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retExtend.Lines.Add(line);
                    }
                }
            XmlNodeList arrowNodes = extendE.SelectNodes("Arrow");
            if (arrowNodes != null)
                {
                foreach (XmlElement arrowE in arrowNodes)
                    {
                    MyuArrow arrow = ReadMyuArrow(arrowE);
                    retExtend.Arrows.Add(arrow);
                    }
                }
            return retExtend;
            }
        private MyuArrowHead ReadMyuArrowHead(XmlElement arrowheadE)
            {
            // Same Line-then-Arrow scheme again, storing into a MyuArrowHead.
            MyuArrowHead retArrowhead = new MyuArrowHead();
            retArrowhead.Id = GetAttributeID(arrowheadE);
            XmlNodeList lineNodes = arrowheadE.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retArrowhead.Lines.Add(line);
                    }
                }
            XmlNodeList arrowNodes = arrowheadE.SelectNodes("Arrow");
            if (arrowNodes != null)
                {
                foreach (XmlElement arrowE in arrowNodes)
                    {
                    MyuArrow arrow = ReadMyuArrow(arrowE);
                    retArrowhead.Arrows.Add(arrow);
                    }
                }
            return retArrowhead;
            }
        private MyuCrossmark ReadMyuCross(XmlElement crossE)
            {
            // The length comes from the Length attribute, whereas ReadMyuBustPoint reads Len.
            MyuCrossmark retCross = new MyuCrossmark();
            retCross.Id = GetAttributeID(crossE);
            retCross.X = GetAttributeDouble(crossE, "X", 0.0);
            retCross.Y = GetAttributeDouble(crossE, "Y", 0.0);
            retCross.Len = GetAttributeDouble(crossE, "Length", 0.0);
            XmlNodeList lineNodes = crossE.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retCross.Lines.Add(line);
                    }
                }
            return retCross;
            }
        private MyuPadding ReadMyuPadding(XmlElement paddingE)
            {
            // Two origin points, two side lengths, a guide length and an interval, then the Line
            // children in file order.
            MyuPadding retPadding = new MyuPadding();
            retPadding.Id = GetAttributeID(paddingE);
            retPadding.BaseOriginPntX = GetAttributeDouble(paddingE, "BaseOriginPntX", 0.0);
            retPadding.BaseOriginPntY = GetAttributeDouble(paddingE, "BaseOriginPntY", 0.0);
            retPadding.EndOriginPntX = GetAttributeDouble(paddingE, "EndOriginPntX", 0.0);
            retPadding.EndOriginPntY = GetAttributeDouble(paddingE, "EndOriginPntY", 0.0);
            retPadding.BaseSideLength = GetAttributeDouble(paddingE, "BaseSideLength", 0.0);
            retPadding.EndSideLength = GetAttributeDouble(paddingE, "EndSideLength", 0.0);
            retPadding.GuideLineLength = GetAttributeDouble(paddingE, "GuideLineLength", 0.0);
            retPadding.Interval = GetAttributeDouble(paddingE, "Interval", 0.0);
            foreach (XmlElement lineE in paddingE.SelectNodes("Line"))
                {
                MyuLine line = ReadMyuPoint(lineE);
                retPadding.Lines.Add(line);
                }
            return retPadding;
            }
        private MyuBustPoint ReadMyuBustPoint(XmlElement bustPointE)
            {
            // The length here comes from the Len attribute, unlike Length for cross marks and
            // hanging holes.
            MyuBustPoint retBustPoint = new MyuBustPoint();
            retBustPoint.Id = GetAttributeID(bustPointE);
            retBustPoint.X = GetAttributeDouble(bustPointE, "X", 0.0);
            retBustPoint.Y = GetAttributeDouble(bustPointE, "Y", 0.0);
            retBustPoint.Len = GetAttributeDouble(bustPointE, "Len", 0.0);
            foreach (XmlElement lineE in bustPointE.SelectNodes("Line"))
                {
                MyuLine line = ReadMyuPoint(lineE);
                retBustPoint.Lines.Add(line);
                }
            return retBustPoint;
            }
        private MyuGather ReadMyuGather(XmlElement gatherE)
            {
            // Wave height and wave length fall back to 0.0 when absent; the Line children follow
            // in file order.
            MyuGather retGather = new MyuGather();
            retGather.Id = GetAttributeID(gatherE);
            retGather.WaveHeight = GetAttributeDouble(gatherE, "WaveHeight", 0.0);
            retGather.WaveLength = GetAttributeDouble(gatherE, "WaveLength", 0.0);
            foreach (XmlElement lineE in gatherE.SelectNodes("Line"))
                {
                MyuLine line = ReadMyuPoint(lineE);
                retGather.Lines.Add(line);
                }
            return retGather;
            }
        private MyuHangingHole ReadMyuHangingHole(XmlElement holeE)
            {
            // Position, Length and Type, then the Line children; Type goes through
            // GetAttributeInt32.
            MyuHangingHole retHangingHole = new MyuHangingHole();
            retHangingHole.Id = GetAttributeID(holeE);
            retHangingHole.X = GetAttributeDouble(holeE, "X", 0.0);
            retHangingHole.Y = GetAttributeDouble(holeE, "Y", 0.0);
            retHangingHole.Len = GetAttributeDouble(holeE, "Length", 0.0);
            retHangingHole.Type = GetAttributeInt32(holeE, "Type");
            foreach (XmlElement lineE in holeE.SelectNodes("Line"))
                {
                MyuLine line = ReadMyuPoint(lineE);
                retHangingHole.Lines.Add(line);
                }
            return retHangingHole;
            }
        private MyuPos ReadMyuPos(XmlElement infoPosEx)
            {
            // Reads the placement of one part copy: an ID pair, three points, fabric index, mirror
            // flags, arrangement, seam colour and optional property and dimension texts.
            MyuPos pos = new MyuPos();
            pos.ID = GetAttributeID(infoPosEx);
            pos.MasterID = GetAttributeInt32(infoPosEx, "MasterID");
            pos.X0 = GetAttributeDouble(infoPosEx, "X0", 0.0);
            pos.Y0 = GetAttributeDouble(infoPosEx, "Y0", 0.0);
            pos.X1 = GetAttributeDouble(infoPosEx, "X1", 0.0);
            pos.Y1 = GetAttributeDouble(infoPosEx, "Y1", 0.0);
            pos.X2 = GetAttributeDouble(infoPosEx, "X2", 0.0);
            pos.Y2 = GetAttributeDouble(infoPosEx, "Y2", 0.0);
            // The ColorIdx attribute is stored as FabricID; ReadMyuPart uses it to pick the fabric
            // uses for this position's info text.
            pos.FabricID = GetAttributeInt32(infoPosEx, "ColorIdx");
            // IsXMirrors fills IsMirrored while IsMirror fills IsMirror; both are false when
            // absent.
            pos.IsMirrored = GetAttributeBool(infoPosEx, "IsXMirrors");
            pos.IsMirror = GetAttributeBool(infoPosEx, "IsMirror");
            pos.mirrorType = GetAttributeInt32(infoPosEx, "MirrorType");
            // Arrange stays null when absent, which ReadMyuPart accepts in the same way as "*".
            pos.Arrange = GetAttribute(infoPosEx, "Arrange");
            pos.SeamColor = GetAttributeInt32(infoPosEx, "SeamColor");
            XmlNodeList propTextNodes = infoPosEx.SelectNodes("PropText");
            // The XmlNodeList indexer returns null past the end, so without a PropText child
            // pos.PropText is left unset; only the first PropText is read.
            if ((propTextNodes[0] as XmlElement) != null)
                {
                pos.PropText = PropTextImporter(propTextNodes[0] as XmlElement);
                }
            XmlNodeList dimObjNodes = infoPosEx.SelectNodes("DimensionObjects");
            // The same rule applies to DimensionObjects: only the first one is read, and none
            // leaves DimObj unset.
            if (!((dimObjNodes[0] as XmlElement) is null))
                {
                pos.DimObj = this.ReadDimObject(dimObjNodes[0] as XmlElement);
                }
            return pos;
            }
        private MyuLine ReadMyuPoint(XmlElement lineE)
            {
            MyuLine retLine = new MyuLine();
            // The line ID is recorded in ArySrcid before the null test, so even a null element
            // adds 0 to the list; ReadSewLine later matches SrcId values against these IDs.
            retLine.Id = GetAttributeID(lineE);
            retLine.MasterId = GetAttributeMasterid(lineE);
            ArySrcid.Add(retLine.Id);
            if (lineE == null)
                {
                return retLine;
                }
            // Each child element becomes one point, kept in file order.
            foreach (XmlElement node in lineE.ChildNodes)
                {
                object point = ReadPoint(node);
                if (point is MyuPoint)
                    {
                    // Points whose Type is -1 are skipped and never reach Points.
                    if ((point as MyuPoint).Type == -1)
                        {
                        continue;
                        }
                    retLine.Points.Add(point as MyuPoint);
                    continue;
                    }
                // Start points are added after a cast to MyuPoint; no Type filter applies in this
                // branch.
                if (point is MyuStartPoint)
                    {
                    retLine.Points.Add((MyuPoint)(point as MyuStartPoint));
                    }
                }
            return retLine;
            }
        private object ReadPoint(XmlElement node)
            {
            // The element name alone decides the kind: StartPoint also carries colour, style and
            // width, and a child with any other name is read as a plain MyuPoint with position,
            // type and number.
            if (node.LocalName == "StartPoint")
                {
                MyuStartPoint startpoint = new MyuStartPoint();
                startpoint.X = GetAttributeDouble(node, "X", 0.0);
                startpoint.Y = GetAttributeDouble(node, "Y", 0.0);
                startpoint.Type = GetAttributeInt32(node, "Type");
                startpoint.Num = GetAttributeInt32(node, "Num");
                startpoint.Color = GetAttributeInt32(node, "Color");
                startpoint.Style = GetAttributeInt32(node, "Style");
                startpoint.Width = GetAttributeDouble(node, "Width", 0.0);
                return startpoint;
                }
            else
                {
                MyuPoint point = new MyuPoint();
                point.X = GetAttributeDouble(node, "X", 0.0);
                point.Y = GetAttributeDouble(node, "Y", 0.0);
                point.Type = GetAttributeInt32(node, "Type");
                point.Num = GetAttributeInt32(node, "Num");
                return point;
                }
            }
        private MyuText ReadMyuText(XmlElement textE)
            {
            MyuText retText = new MyuText();
            // Text and Font use GetAttribute, so a missing one is null and an empty one is "".
            retText.ID = GetAttributeID(textE);
            retText.Text = GetAttribute(textE, "Text", null);
            retText.Locale = GetAttributeInt32(textE, "Locale");
            retText.Font = GetAttribute(textE, "Font", null);
            retText.HOrigin = GetAttributeInt32(textE, "HOrigin");
            retText.VOrigin = GetAttributeInt32(textE, "VOrigin");
            retText.X = GetAttributeDouble(textE, "X", 0.0);
            retText.Y = GetAttributeDouble(textE, "Y", 0.0);
            retText.X1 = GetAttributeDouble(textE, "X1", 0.0);
            retText.Y1 = GetAttributeDouble(textE, "Y1", 0.0);
            retText.X2 = GetAttributeDouble(textE, "X2", 0.0);
            retText.Y2 = GetAttributeDouble(textE, "Y2", 0.0);
            retText.Color = GetAttributeInt32(textE, "Color");
            retText.Height = GetAttributeDouble(textE, "Height", 0.0);
            // Pitch and PitchRow fall back to 0.25 when absent or "Infinity"; the other numbers
            // fall back to 0.
            retText.Pitch = GetAttributeDouble(textE, "Pitch", 0.25);
            retText.PitchRow = GetAttributeDouble(textE, "PitchRow", 0.25);
            retText.SlantAngle = GetAttributeDouble(textE, "SlantAngle", 0.0);
            retText.BaseAngle = GetAttributeDouble(textE, "BaseAngle", 0.0);
            retText.IsVertical = GetAttributeBool(textE, "IsVertical");
            // IsInfo false marks this as a text read from the file, as opposed to the info texts
            // built in ReadMyuPart.
            retText.IsInfo = false;
            return retText;
            }
        private MyuGrain ReadMyuGrain(XmlElement grainNode)
            {
            MyuGrain retGrain = new MyuGrain();
            retGrain.Id = GetAttributeID(grainNode);
            retGrain.GrainType = GetAttributeInt32(grainNode, "GrainType");
            retGrain.Angle = GetAttributeDouble(grainNode, "Angle", 0.0);
            retGrain.IsBoth = GetAttributeBool(grainNode, "IsBoth");
            retGrain.IsFitSeam = GetAttributeBool(grainNode, "IsFitSeam");
            // Four element kinds each fill a pair of parallel lists: FoldEdgePnts, EdgePnts,
            // EdgePnt and FoldEdgePnt add the start point to one list and the end point to its
            // partner, so both lists of a pair stay equal in length and share indexes.
            XmlNodeList foldEdgeNodes = grainNode.SelectNodes("FoldEdgePnts");
            if (foldEdgeNodes != null)
                {
                foreach (XmlElement foldEdgeNode in foldEdgeNodes)
                    {
                    Point startPoint = new Point(GetAttributeDouble(foldEdgeNode, "StartX", 0.0), GetAttributeDouble(foldEdgeNode, "StartY", 0.0));
                    Point endPoint = new Point(GetAttributeDouble(foldEdgeNode, "EndX", 0.0), GetAttributeDouble(foldEdgeNode, "EndY", 0.0));
                    retGrain.Edgepnts1.Add(startPoint);
                    retGrain.Edgepnts11.Add(endPoint);
                    }
                }
            XmlNodeList edgepntsList = grainNode.SelectNodes("EdgePnts");
            if (edgepntsList != null)
                {
                foreach (XmlElement edgepntsItem in edgepntsList)
                    {
                    Point startPoint = new Point(GetAttributeDouble(edgepntsItem, "StartX", 0.0), GetAttributeDouble(edgepntsItem, "StartY", 0.0));
                    Point endPoint = new Point(GetAttributeDouble(edgepntsItem, "EndX", 0.0), GetAttributeDouble(edgepntsItem, "EndY", 0.0));
                    retGrain.Edgepnts2.Add(startPoint);
                    retGrain.Edgepnts22.Add(endPoint);
                    }
                }
            XmlNodeList edgePntsNodes = grainNode.SelectNodes("EdgePnt");
            if (edgePntsNodes != null)
                {
                foreach (XmlElement edgepnts in edgePntsNodes)
                    {
                    Point startPoint = new Point(GetAttributeDouble(edgepnts, "StartX", 0.0), GetAttributeDouble(edgepnts, "StartY", 0.0));
                    Point endPoint = new Point(GetAttributeDouble(edgepnts, "EndX", 0.0), GetAttributeDouble(edgepnts, "EndY", 0.0));
                    retGrain.Edgepnts3.Add(startPoint);
                    retGrain.Edgepnts33.Add(endPoint);
                    }
                }
            XmlNodeList foldEdgePntNodes = grainNode.SelectNodes("FoldEdgePnt");
            if (foldEdgePntNodes != null)
                {
                foreach (XmlElement foldEdgePnt in foldEdgePntNodes)
                    {
                    Point startPoint = new Point(GetAttributeDouble(foldEdgePnt, "StartX", 0.0), GetAttributeDouble(foldEdgePnt, "StartY", 0.0));
                    Point endPoint = new Point(GetAttributeDouble(foldEdgePnt, "EndX", 0.0), GetAttributeDouble(foldEdgePnt, "EndY", 0.0));
                    retGrain.Edgepnts4.Add(startPoint);
                    retGrain.Edgepnts44.Add(endPoint);
                    }
                }
            // After the edge points come the grain's Line children and then its Arrow children,
            // each in file order.
            XmlNodeList lineNodes = grainNode.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineNode in lineNodes)
                    {
                    MyuLine line = this.ReadMyuPoint(lineNode);
                    retGrain.Lines.Add(line);
                    }
                }
            XmlNodeList arrowNodes = grainNode.SelectNodes("Arrow");
            if (arrowNodes != null)
                {
                foreach (XmlElement arrowE in arrowNodes)
                    {
                    MyuArrow myuArrow = this.ReadMyuArrow(arrowE);
                    retGrain.Arrows.Add(myuArrow);
                    }
                }
            return retGrain;
            }
        private MyuArrow ReadMyuArrow(XmlElement arrowE)
            {
            double sx = GetAttributeDouble(arrowE, "SxPos", 0.0);
            double sy = GetAttributeDouble(arrowE, "SyPos", 0.0);
            double ex = GetAttributeDouble(arrowE, "ExPos", 0.0);
            double ey = GetAttributeDouble(arrowE, "EyPos", 0.0);
            // ASx/ASy here and AEx/AEy below describe a second segment next to the main Sx/Sy to
            // Ex/Ey one.
            double asx = GetAttributeDouble(arrowE, "ASx", 0.0);
            double asy = GetAttributeDouble(arrowE, "ASy", 0.0);

            MyuArrow arrow = new MyuArrow
            {
                StartPoint = new Point(sx, sy),
                EndPoint = new Point(ex, ey),
                Angle = GetAttributeDouble(arrowE, "Angle"),
                Length = GetAttributeDouble(arrowE, "Length"),
                Type = GetAttributeInt32(arrowE, "Type", 1)
            };

            double aex = GetAttributeDouble(arrowE, "AEx");
            double aey = GetAttributeDouble(arrowE, "AEy");
            arrow.ArrowIdx = GetAttributeInt32(arrowE, "ArrowIdx");
            arrow.FabricIdx = GetAttributeInt32(arrowE, "FabricIdx");
            arrow.StartPoint1 = new Point(asx, asy);
            arrow.EndPoint1 = new Point(aex, aey);

            // A file without ASx gets a second segment equal to the main one; a file with ASx uses
            // the four A values, each 0.0 when missing.
            if (!arrowE.HasAttribute("ASx"))
            {
                arrow.StartPoint1 = arrow.StartPoint;
                arrow.EndPoint1 = arrow.EndPoint;
            }
            return arrow;
            }
        private MyuDrill ReadMyuDrill(XmlElement DrillNode)
            {
            // Position, Num and the Line children in file order.
            MyuDrill retMyuDrill = new MyuDrill();
            retMyuDrill.Id = GetAttributeID(DrillNode);
            retMyuDrill.X = GetAttributeDouble(DrillNode, "X", 0.0);
            retMyuDrill.Y = GetAttributeDouble(DrillNode, "Y", 0.0);
            retMyuDrill.Num = GetAttributeInt32(DrillNode, "Num");
            XmlNodeList lineNodes = DrillNode.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retMyuDrill.Lines.Add(line);
                    }
                }
            return retMyuDrill;
            }
        private MyuEllipse ReadMyuEllipse(XmlElement ellipseE)
            {
            // A null element gives null rather than an exception; otherwise position, size, angle,
            // colour, style and pen width are read.
            if (ellipseE == null)
                {
                return null;
                }
            else
                {
                MyuEllipse retEllipse = new MyuEllipse();
                retEllipse.Id = GetAttributeID(ellipseE);
                retEllipse.X = GetAttributeDouble(ellipseE, "X", 0.0);
                retEllipse.Y = GetAttributeDouble(ellipseE, "Y", 0.0);
                retEllipse.Height = GetAttributeDouble(ellipseE, "Height", 0.0);
                retEllipse.Width = GetAttributeDouble(ellipseE, "Width", 0.0);
                retEllipse.Angle = GetAttributeDouble(ellipseE, "Angle", 0.0);
                retEllipse.Color = GetAttributeInt32(ellipseE, "Color");
                retEllipse.Style = GetAttributeInt32(ellipseE, "Style");
                retEllipse.PenWidth = GetAttributeDouble(ellipseE, "PenWidth", 0.0);
                return retEllipse;
                }
            }
        private MyuNotch ReadMyuNotch(XmlElement notchE)
            {
            // Reads the notch's placement, angle settings, reference IDs and lengths, then its
            // shapes and end points.
            MyuNotch retNotch = new MyuNotch();
            retNotch.Id = GetAttributeID(notchE);
            retNotch.X = GetAttributeDouble(notchE, "X", 0.0);
            retNotch.Y = GetAttributeDouble(notchE, "Y", 0.0);
            retNotch.NotchType = GetAttributeInt32(notchE, "NotchType");
            retNotch.NotchLock = GetAttributeDouble(notchE, "NotchLock", 0.0);
            retNotch.AngType = GetAttributeInt32(notchE, "AngType");
            retNotch.Angle = GetAttributeDouble(notchE, "Angle", 0.0);
            retNotch.RefId = GetAttributeInt32(notchE, "RefId");
            retNotch.ExtendRefId = GetAttributeInt32(notchE, "ExtendRefId");
            retNotch.HalfAngleOtherRefId = GetAttributeInt32(notchE, "HalfAngleOtherRefId");
            retNotch.RefDir = GetAttributeDouble(notchE, "RefDir", 0.0);
            retNotch.FixValue = GetAttributeDouble(notchE, "FixValue", 0.0);
            retNotch.RefNotchId = GetAttributeInt32(notchE, "RefNotchId");
            retNotch.LengthFromStart = GetAttributeDouble(notchE, "LengthFromStart", 0.0);
            retNotch.IsError = GetAttributeBool(notchE, "IsError");
            retNotch.SpanLen = GetAttributeDouble(notchE, "SpanLen", 0.0);
            // FoldEdgePnts children are read here as whole lines and stored as shapes together
            // with the ellipses, unlike in ReadMyuGrain where they are start and end point pairs.
            XmlNodeList foldEdgeNodes = notchE.SelectNodes("FoldEdgePnts");
            if (foldEdgeNodes != null)
                {
                foreach (XmlElement foldEdgeNode in foldEdgeNodes)
                    {
                    MyuLine line = ReadMyuPoint(foldEdgeNode);
                    retNotch.Shapes.Add((MyuShape)line);
                    }
                }
            XmlNodeList ellipseNodes = notchE.SelectNodes("Ellipse");
            if (ellipseNodes != null)
                {
                foreach (XmlElement ellipseNode in ellipseNodes)
                    {
                    MyuEllipse ellipse = ReadMyuEllipse(ellipseNode);
                    retNotch.Shapes.Add(ellipse);
                    }
                }
            // Endpnt and Preendpnt children become plain WPF points in two separate lists, in file
            // order.
            XmlNodeList pointNodes = notchE.SelectNodes("Endpnt");
            if (pointNodes != null)
                {
                foreach (XmlElement pointNode in pointNodes)
                    {
                    retNotch.Endpnts.Add(ReadNotchPoint(pointNode));
                    }
                }
            XmlNodeList preNodes = notchE.SelectNodes("Preendpnt");
            if (preNodes != null)
                {
                foreach (XmlElement preNode in preNodes)
                    {
                    retNotch.PreEndpnts.Add(ReadNotchPoint(preNode));
                    }
                }
            return retNotch;
            }
        private Point ReadNotchPoint(XmlElement pointNode)
            {
            // The Point is built field by field from X and Y, each 0.0 when absent.
            Point myuPoint = default(Point);
            myuPoint.X = GetAttributeDouble(pointNode, "X", 0.0);
            myuPoint.Y = GetAttributeDouble(pointNode, "Y", 0.0);
            return myuPoint;
            }
        private MyuStitch ReadMyuStitch(XmlElement stitchE)
            {
            // Only the ID and the Line children are read.
            MyuStitch retStitch = new MyuStitch();
            retStitch.Id = GetAttributeID(stitchE);
            XmlNodeList lineNodes = stitchE.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retStitch.Lines.Add(line);
                    }
                }
            return retStitch;
            }
        private MyuSeam ReadMyuSeam(XmlElement seamE)
            {
            // Reads the seam's fabric name ID, mirror indexes and mirror line, then its extend
            // notches, corner rules and widths, each from a wrapper element with nested items.
            MyuSeam retSeam = new MyuSeam();
            retSeam.Id = GetAttributeID(seamE);
            retSeam.FabricNameId = GetAttributeInt32(seamE, "FabricNameId");
            retSeam.MirrorIdxS = GetAttributeInt32(seamE, "MirrorIdxS");
            retSeam.MirrorIdxE = GetAttributeInt32(seamE, "MirrorIdxE");
            retSeam.MirrorX1 = GetAttributeDouble(seamE, "MirrorX1", 0.0);
            retSeam.MirrorY1 = GetAttributeDouble(seamE, "MirrorY1", 0.0);
            retSeam.MirrorX2 = GetAttributeDouble(seamE, "MirrorX2", 0.0);
            retSeam.MirrorY2 = GetAttributeDouble(seamE, "MirrorY2", 0.0);
            XmlNodeList seamExtendNotchNodes = seamE.SelectNodes("SeamExtendNotchs/SeamExtendNotch");
            if (seamExtendNotchNodes != null)
                {
                foreach (XmlElement seamExtendNotchE in seamExtendNotchNodes)
                    {
                    MyuSeamExtendNotch seamExtendNotch = ReadMyuSeamExtendNotch(seamExtendNotchE);
                    retSeam.SeamExtendNotch.Add(seamExtendNotch);
                    }
                }
            XmlNodeList cornerNodes = seamE.SelectNodes("SeamCornerRules/SeamCornerRule");
            if (cornerNodes != null)
                {
                foreach (XmlElement cornerNode in cornerNodes)
                    {
                    MyuSeamCorner corner = ReadSeamCornerRule(cornerNode);
                    retSeam.SeamCorners.Add(corner);
                    }
                }
            XmlNodeList widthNodes = seamE.SelectNodes("SeamWidths/SeamWidth");
            if (widthNodes != null)
                {
                foreach (XmlElement widthNode in widthNodes)
                    {
                    MyuSeamWidth seamWidth = ReadMySeamWidth(widthNode);
                    retSeam.SeamWidths.Add(seamWidth);
                    }
                }
            return retSeam;
            }
        private MyuSeamCorner ReadSeamCornerRule(XmlElement cornerNode)
            {
            MyuSeamCorner retSeamCorner = new MyuSeamCorner();
            retSeamCorner.Type = GetAttribute(cornerNode, "CornerType");
            retSeamCorner.Skip = GetAttributeBool(cornerNode, "SkipCorner");
            // NgLines lines go into Shapes and SrcLines lines into SeamSrcLines; both lists keep
            // file order.
            XmlNodeList lineNodes = cornerNode.SelectNodes("NgLines/Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineNode in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineNode);
                    retSeamCorner.Shapes.Add(line);
                    }
                }
            XmlNodeList srcLines = cornerNode.SelectNodes("SrcLines/Line");
            if (srcLines != null)
                {
                foreach (XmlElement srcLine in srcLines)
                    {
                    MyuLine line = ReadMyuPoint(srcLine);
                    retSeamCorner.SeamSrcLines.Add(line);
                    }
                }
            XmlNodeList seamNotches = cornerNode.SelectNodes("SeamNotches/SeamNotch");
            if (seamNotches != null)
                {
                foreach (XmlElement seamNotch in seamNotches)
                    {
                    MyuSeamNotch notch = ReadMyuSeamNotch(seamNotch);
                    retSeamCorner.SeamNotches.Add(notch);
                    }
                }
            // NotchFig0 and NotchFig1 must both exist, because ReadNotchFig calls the attribute
            // helpers on the element without a null test.
            XmlElement notchFig = (XmlElement)cornerNode.SelectSingleNode("NotchFig0");
            retSeamCorner.SeamNotchesFig0 = this.ReadNotchFig(notchFig);
            XmlElement notchFig2 = (XmlElement)cornerNode.SelectSingleNode("NotchFig1");
            retSeamCorner.SeamNotchesFig1 = ReadNotchFig(notchFig2);
            return retSeamCorner;
            }
        private MyuSeamNotchFig ReadNotchFig(XmlElement notchFig)
            {
            MyuSeamNotchFig retSeamNodchFig = new MyuSeamNotchFig();
            // Exist is false when absent; AngleRealType and FixLen are read as doubles.
            retSeamNodchFig.Exist = GetAttributeBool(notchFig, "Exist");
            retSeamNodchFig.AngleRealType = GetAttributeDouble(notchFig, "AngleRealType");
            retSeamNodchFig.FixLen = GetAttributeDouble(notchFig, "FixLen");
            XmlNodeList lineNodes = notchFig.SelectNodes("NotchShape/Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineNode in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineNode);
                    retSeamNodchFig.Shapes.Add(line);
                    }
                }
            return retSeamNodchFig;
            }
        private MyuSeamNotch ReadMyuSeamNotch(XmlElement seamNatchNode)
            {
            MyuSeamNotch retSeamNotch = new MyuSeamNotch();
            // All five values are read as doubles, including the type fields; the Width attribute
            // fills Width0.
            retSeamNotch.AngleType = GetAttributeDouble(seamNatchNode, "AngleType");
            retSeamNotch.FigType = GetAttributeDouble(seamNatchNode, "FigType");
            retSeamNotch.LenType = GetAttributeDouble(seamNatchNode, "LenType");
            retSeamNotch.Width0 = GetAttributeDouble(seamNatchNode, "Width");
            retSeamNotch.Width1 = GetAttributeDouble(seamNatchNode, "Width1");
            return retSeamNotch;
            }
        private MyuSeamExtendNotch ReadMyuSeamExtendNotch(XmlElement seamExtendNatchElement)
            {
            MyuSeamExtendNotch retSeamExtendNotch = new MyuSeamExtendNotch();
            // FixLen, Width, LinkUid, FigType and LenType are all read as doubles; the notch shape
            // lines follow.
            retSeamExtendNotch.FixLen = GetAttributeDouble(seamExtendNatchElement, "FixLen");
            retSeamExtendNotch.Width = GetAttributeDouble(seamExtendNatchElement, "Width");
            retSeamExtendNotch.LinkUid = GetAttributeDouble(seamExtendNatchElement, "LinkUid");
            retSeamExtendNotch.FigType = GetAttributeDouble(seamExtendNatchElement, "FigType");
            retSeamExtendNotch.LenType = GetAttributeDouble(seamExtendNatchElement, "LenType");
            XmlNodeList seamExtendNodeClieNodeLineNodes = seamExtendNatchElement.SelectNodes("NotchShape/Line");
            if (seamExtendNodeClieNodeLineNodes != null)
                {
                foreach (XmlElement lineNode in seamExtendNodeClieNodeLineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineNode);
                    retSeamExtendNotch.Shapes.Add(line);
                    }
                }
            return retSeamExtendNotch;
            }
        private MyuSeamWidth ReadMySeamWidth(XmlElement widthItem)
            {
            MyuSeamWidth retWidth = new MyuSeamWidth();
            // Type comes from WidthType as a string; the two widths are doubles.
            retWidth.Type = GetAttribute(widthItem, "WidthType");
            retWidth.Width1 = GetAttributeDouble(widthItem, "Width1");
            retWidth.Width2 = GetAttributeDouble(widthItem, "Width2");
            // Each SrcFlag contributes one source ID taken from its SrcId attribute.
            XmlNodeList flagNodes = widthItem.SelectNodes("SrcFlags/SrcFlag");
            if (flagNodes != null)
                {
                foreach (XmlElement flagNode in flagNodes)
                    {
                    MyuSrcId srcId = ReadSrcId(flagNode);
                    retWidth.SrcIDs.Add(srcId);
                    }
                }
            // NgPos0 through NgPos9 are queried in index order, so texts under NgPos0 come first;
            // an element named NgPos10 or higher is not read.
            for (int i = 0; i < 10; i += 1)
                {
                string fullpos = "NgPos" + i;
                XmlNodeList wNodes = widthItem.SelectNodes(fullpos);
                if (wNodes != null)
                    {
                    foreach (XmlElement wNode in wNodes)
                        {
                        MyuText text = ReadMyuWidthText(wNode);
                        retWidth.WidthTexts.Add(text);
                        }
                    }
                }
            // NgShape lines go into Lines and SrcLines lines into SeamSrcLines.
            XmlNodeList linesNodes = widthItem.SelectNodes("NgShape/Line");
            if (linesNodes != null)
                {
                foreach (XmlElement lineNode in linesNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineNode);
                    retWidth.Lines.Add(line);
                    }
                }
            XmlNodeList widthNodes = widthItem.SelectNodes("SrcLines/Line");
            if (widthNodes != null)
                {
                foreach (XmlElement widthNode in widthNodes)
                    {
                    MyuLine line = ReadMyuPoint(widthNode);
                    retWidth.SeamSrcLines.Add(line);
                    }
                }
            return retWidth;
            }
        private MyuText ReadMyuWidthText(XmlElement wNode)
            {
            // Width texts use the same attribute set as free texts, so they too carry IsInfo
            // false.
            return ReadMyuText(wNode);
            }
        private MyuSrcId ReadSrcId(XmlElement flagNode)
            {
            MyuSrcId retSrcId = new MyuSrcId();
            // The SrcId attribute becomes the Id of the new MyuSrcId, 0 when blank or absent.
            retSrcId.Id = GetAttributeInt32(flagNode, "SrcId");
            return retSrcId;
            }
        private MyuButton ReadMyuButton(XmlElement btnNode)
            {
            MyuButton retMyuButton = new MyuButton();
            retMyuButton.Id = GetAttributeID(btnNode);
            retMyuButton.Offset = GetAttributeDouble(btnNode, "Offset", 0.0);
            retMyuButton.IsEqlInterval = GetAttributeBool(btnNode, "IsEqlInterval");
            retMyuButton.IsEqlDivision = GetAttributeBool(btnNode, "IsEqlDivision");
            retMyuButton.Pitch = GetAttributeDouble(btnNode, "Pitch", 0.0);
            retMyuButton.AngleType = GetAttributeInt32(btnNode, "AngleType");
            // The Base child is optional; when present, only its LineSrcId is read.
            XmlNode baseNode = btnNode.SelectSingleNode("Base");
            if (!(baseNode is null))
                {
                retMyuButton.Base = this.ReadMyuBaseE((XmlElement)btnNode.SelectSingleNode("Base"));
                }
            // Each UniButton child becomes one button with its own lines and ellipses.
            XmlNodeList uniNodes = btnNode.SelectNodes("UniButton");
            if (uniNodes != null)
                {
                foreach (XmlElement uniNode in uniNodes)
                    {
                    MyuUniButton uniButton = ReadMyuUniButton(uniNode);
                    retMyuButton.UniButtons.Add(uniButton);
                    }
                }
            return retMyuButton;
            }
        private MyuSewLines ReadSewLines(XmlElement SewNode)
            {
            MyuSewLines retMyuSewLines = new MyuSewLines();
            // Dir and Area are read as doubles; each SewLine child is then read through
            // ReadSewLine.
            retMyuSewLines.Dir = GetAttributeDouble(SewNode, "Dir");
            retMyuSewLines.Area = GetAttributeDouble(SewNode, "Area");
            XmlNodeList sewLineNodes = SewNode.SelectNodes("SewLine");
            if (sewLineNodes != null)
                {
                foreach (XmlElement sewLineNode in sewLineNodes)
                    {
                    MyuSewLine myuSewLine = ReadSewLine(sewLineNode);
                    retMyuSewLines.SewLines.Add(myuSewLine);
                    }
                }
            return retMyuSewLines;
            }
        private MyuSewLine ReadSewLine(XmlElement SewNode)
            {
            MyuSewLine retMyuSewLine = new MyuSewLine();
            retMyuSewLine.SrcId = GetAttributeInt32(SewNode, "SrcId");
            retMyuSewLine.Reverse = GetAttributeBool(SewNode, "Reverse");
            // A sew line keeps its geometry only when SrcId equals the ID of a line already read
            // for the current part; otherwise it returns with SrcId and Reverse alone. E.g. with
            // ArySrcid {4, 7}, SrcId 7 loads its Line children and SrcId 9 does not.
            bool any = ArySrcid.Any((int x) => x == retMyuSewLine.SrcId);
            if (any == false)
                {
                return retMyuSewLine;
                }
            XmlNodeList lineNodes = SewNode.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    // These reads add their own IDs to ArySrcid as well, so a later Sew in the
                    // same part can refer to them.
                    MyuLine line = ReadMyuPoint(lineE);
                    retMyuSewLine.Lines.Add(line);
                    }
                }
            return retMyuSewLine;
            }
        private MyuLinkMark ReadMyuLinkMark(XmlElement linkMarkNode)
            {
            MyuLinkMark retMyuLinkMark = new MyuLinkMark();
            retMyuLinkMark.Id = GetAttributeID(linkMarkNode);
            retMyuLinkMark.Centerx = GetAttributeDouble(linkMarkNode, "CenterX", 0.0);
            retMyuLinkMark.Centery = GetAttributeDouble(linkMarkNode, "CenterY", 0.0);
            retMyuLinkMark.Radiuses0 = GetAttributeDouble(linkMarkNode, "Radius0", 0.0);
            retMyuLinkMark.Radiuses1 = GetAttributeDouble(linkMarkNode, "Radius1", 0.0);
            // UcLink/CutLine elements become the link mark's lines in file order.
            XmlNodeList cutLine = linkMarkNode.SelectNodes("UcLink/CutLine");
            if (cutLine != null)
                {
                foreach (XmlElement cutLineItem in cutLine)
                    {
                    MyuLine line = ReadMyuPoint(cutLineItem);
                    retMyuLinkMark.Lines.Add(line);
                    }
                }
            return retMyuLinkMark;
            }
        private MyuUniButton ReadMyuUniButton(XmlElement uniNode)
            {
            MyuUniButton retMyuUniButton = new MyuUniButton();
            // Reads the button's position, diameter, hole width and margin, angle and its two type
            // strings, then its lines and ellipses.
            retMyuUniButton.Id = GetAttributeID(uniNode);
            retMyuUniButton.X = GetAttributeDouble(uniNode, "X", 0.0);
            retMyuUniButton.Y = GetAttributeDouble(uniNode, "Y", 0.0);
            retMyuUniButton.Diameter = GetAttributeDouble(uniNode, "Diameter", 0.0);
            retMyuUniButton.HoleWidth = GetAttributeDouble(uniNode, "HoleWidth", 0.0);
            retMyuUniButton.HoleMargin = GetAttributeDouble(uniNode, "HoleMargin", 0.0);
            retMyuUniButton.Angle = GetAttributeDouble(uniNode, "Angle", 0.0);
            retMyuUniButton.BtnType = GetAttribute(uniNode, "BtnType");
            retMyuUniButton.HoleType = GetAttribute(uniNode, "HoleType");
            XmlNodeList lineNodes = uniNode.SelectNodes("Line");
            if (lineNodes != null)
                {
                foreach (XmlElement lineE in lineNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retMyuUniButton.Lines.Add(line);
                    }
                }
            XmlNodeList ellipseNodes = uniNode.SelectNodes("Ellipse");
            if (ellipseNodes != null)
                {
                foreach (XmlElement ellipseE in ellipseNodes)
                    {
                    MyuEllipse ellipse = ReadMyuEllipse(ellipseE);
                    retMyuUniButton.Ellipses.Add(ellipse);
                    }
                }

            return retMyuUniButton;
            }
        private MyuBase ReadMyuBaseE(XmlElement BaseNode)
            {
            MyuBase retMyuBase = new MyuBase();
            // The LineSrcId attribute is stored as the base's Id.
            retMyuBase.Id = GetAttributeInt32(BaseNode, "LineSrcId");
            return retMyuBase;
            }
        private MyuDimObj ReadDimObject(XmlElement dimNode)
            {
            MyuDimObj retDimObj = new MyuDimObj();
            // DimLine children become lines and DimText children become texts, read with the same
            // readers as part lines and free texts.
            XmlNodeList linesNodes = dimNode.SelectNodes("DimLine");
            if (linesNodes != null)
                {
                foreach (XmlElement lineE in linesNodes)
                    {
                    MyuLine line = ReadMyuPoint(lineE);
                    retDimObj.Lines.Add(line);
                    }
                }
            XmlNodeList textNodes = dimNode.SelectNodes("DimText");
            if (textNodes != null)
                {
                foreach (XmlElement textE in textNodes)
                    {
                    MyuText text = ReadMyuText(textE);
                    retDimObj.Texts.Add(text);
                    }
                }
            return retDimObj;
            }
        private MyuPropText PropTextImporter(XmlElement prop1Elem)
            {
            MyuPropText retMyuPropText = new MyuPropText();
            // Each Text child becomes one MyuText through ReadMyuText, kept in file order.
            XmlNodeList textNodes = prop1Elem.SelectNodes("Text");
            if (textNodes != null)
                {
                foreach (XmlElement nodes in textNodes)
                    {
                    MyuText text = ReadMyuText(nodes);
                    retMyuPropText.Texts.Add(text);
                    }
                }
            return retMyuPropText;
            }
        }
    }
