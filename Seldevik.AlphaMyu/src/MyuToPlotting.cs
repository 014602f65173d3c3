/*
 * Builds one plotting piece for a placed pattern part, for the master view, from a MyuPos and the
 * part it points to. GetPiece first gathers the part's lines, dimension objects, info texts and
 * each kind of mark as paths and texts in the part's own coordinates, tagging each with the source
 * shape's Id. When the part is set to mirror, it then adds transformed copies of chosen paths and
 * texts according to pos.mirrorType. Finally it builds one transform group (optional flip,
 * rotation, translation to the placed position) and applies it to the paths and texts. The static
 * fields partFabricInfos and partComment are set at the start and read by the helper methods, so
 * calls for different pieces must not run at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Seldevik.Plotting;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        /// <summary>
        ///     外部呼び出し用 MasterView用
        /// </summary>
        public static PlottingPiece GetPiece(MyuPos pos, int fontType, List<string> fontList)
        {
            // partFabricInfos and partComment are fields shared with the other helpers of this
            // partial class, so the helpers called below read values from this pos. Calls for
            // different pieces must not overlap.
            partFabricInfos = pos.ParentPart.FabricInfos;
            // The piece starts with no paths or texts; everything below is appended to its Pathes
            // and Texts lists in order, and later steps look paths up by Id in those lists.
            PlottingPiece plottingPiece = new PlottingPiece();
            {
                // The display name puts the part name and part size on two lines; for example, a
                // part named A with Size 3 gives "総絵型   (A)" followed by a new line and "[3回]".
                plottingPiece.Name = string.Format("総絵型   ({0})\n[{1}回]", pos.ParentPart.name,
                    pos.ParentPart.Size);
                plottingPiece.ID = pos.ID;
                plottingPiece.Comment = pos.ParentPart.Comment;
                plottingPiece.MasterID = pos.MasterID;
                plottingPiece.Size = pos.ParentPart.Size;
                // RAngle is reset here and set from the placement axis further down, once every
                // shape has been added.
                plottingPiece.Plies = 0;
                plottingPiece.RAngle = 0;
            }
            // Only the fabric names are kept on the piece, in the order PartInfo lists them.
            foreach (var s in pos.PartInfo.Fabrics)
            {
                plottingPiece.Fabrics.Add(s.Name);
            }
            partComment = pos.ParentPart.Comment;

            // 通常パスの作成+GetPathでTransFormをかけている
            foreach (var myuLine in pos.ParentPart.Lines)
            {
                // The part's own lines go in first, so the mirroring loops later find them at the
                // front of the list.
                PlottingPath plottingPath = ToPlottingPath(myuLine);
                plottingPiece.Pathes.Add(plottingPath);
            }
            // Dimension objects are optional on a position; when present, their lines and texts
            // are tagged DimObj so that the mirror step for type 1 leaves them out.
            if (pos.DimObj != null)
            {
                foreach (var dimLine in pos.DimObj.Lines)
                {
                    var path = ToPlottingPath(dimLine);
                    // ToPlottingPath can give null for a dimension line, and such lines are
                    // dropped instead of added.
                    if (path == null)
                    {
                        continue;
                    }
                    path.PlottingPathType = PathType.DimObj;
                    plottingPiece.Pathes.Add(path);
                }
                foreach (var dimText in pos.DimObj.Texts)
                {
                    // Dimension texts are built with the same font type, font list and part info
                    // as every other text on the piece.
                    var text = GetText(dimText, fontType, pos.PartInfo, fontList);
                    text.PlottingPathType = PathType.DimObj;
                    plottingPiece.Texts.Add(text);
                }
            }
            // Part information texts are added only when the part is set to show its info.
            if (pos.ParentPart.isShowInfo)
            {
                // Texts from PropText are flagged IsPartInfo, which keeps them out of text
                // mirroring and, for a flipped position, lets their angle and origin be
                // recomputed.
                if (pos.PropText != null)
                {
                    foreach (var prop in pos.PropText.Texts)
                    {
                        var text = GetText(prop, fontType, pos.PartInfo, fontList);
                        text.IsPartInfo = true;
                        plottingPiece.Texts.Add(text);
                    }

                }
                else
                {
                    //旧taiwa対応
                    LoadTextRecoverPoint(plottingPiece, pos, fontType, fontList);
                }
            }
            //ボタンの対応
            foreach (var myuButton in pos.ParentPart.Buttons)
            {
                // A button can give several paths, and each one takes the button's Id so the
                // sew-line marking and mirror exclusions can match it.
                foreach (var plottingPath in GetPlottingPaths(myuButton))
                {
                    {
                        plottingPath.Id = myuButton.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //地の目の対応
            foreach (var grain in pos.ParentPart.Grains)
            {
                // makePath also takes the position, so grain paths can depend on where the piece
                // is placed, not only on the grain itself.
                foreach (var plottingPath in makePath(grain, pos))

                {
                    plottingPath.Id = grain.Id;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }
            //縮緬
            foreach (var con in pos.ParentPart.Contractions)
            {
                // Each shape kind below is turned into paths by its own overload and stamped with
                // the shape's Id; the order of the loops is the order of the paths in the piece.
                foreach (var plottingPath in Convert(con))
                {
                    {
                        plottingPath.Id = con.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //延ばし
            foreach (var ex in pos.ParentPart.Extends)
            {
                foreach (var plottingPath in GetPlottingPaths(ex))
                {
                    {
                        plottingPath.PlottingPathType = PathType.Extends;
                        plottingPath.Id = ex.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //寄せ
            foreach (var gather in pos.ParentPart.Gathers)
            {
                foreach (var plottingPath in ToPlottingPaths(gather))
                {
                    {
                        plottingPath.Id = gather.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //合印
            foreach (var crossMark in pos.ParentPart.CrossMarks)
            {
                foreach (var plottingPath in ToPlottingPaths(crossMark))
                {
                    {
                        plottingPath.Id = crossMark.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //矢はず
            foreach (var arrowHead in pos.ParentPart.ArrowHeads)
            {
                // Arrow heads use the Convert overload with an extra argument, passed here as 0.
                foreach (var plottingPath in Convert(arrowHead, 0))
                {
                    {
                        plottingPath.Id = arrowHead.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //バストポイント
            foreach (var bustpoint in pos.ParentPart.Bustpoints)
            {
                foreach (var plottingPath in ToPlottingPaths(bustpoint))
                {
                    {
                        plottingPath.Id = bustpoint.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                }
            }
            //丸付け
            foreach (var padding in pos.ParentPart.Paddings)
            {
                foreach (var plottingPath in Convert(padding))
                {
                    plottingPath.Id = padding.Id;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }
            //吊り穴
            foreach (var holes in pos.ParentPart.HangingHoles)
            {
                foreach (var plottingPath in ToPlottingPaths(holes))
                {
                    plottingPath.Id = holes.Id;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }
            //ドリル
            foreach (var drill in pos.ParentPart.Drills)
            {
                foreach (var plottingPath in Export(drill))
                {
                    plottingPath.Id = drill.Id;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }
            //クロスノッチ
            foreach (var notch in pos.ParentPart.Notches)
            {
                // Export may give a null entry for a notch. Those are skipped, and each notch
                // path keeps its RefId so the mirroring step can link it to seams and sew lines.
                foreach (var plottingPath in Export(pos.FabricID, notch))
                {
                    if (plottingPath == null) continue;
                    plottingPath.Id = notch.Id;
                    plottingPath.RefID = notch.RefId;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }
            //サシコミ
            foreach (var stitch in pos.ParentPart.Stitchses)
            {
                foreach (var plottingPath in Export(stitch))
                {
                    plottingPath.Id = stitch.Id;
                    plottingPiece.Pathes.Add(plottingPath);
                }
            }

            // A part can carry seams for several fabrics, and only seams whose FabricNameId equals
            // this position's FabricID are drawn, in pos.SeamColor.
            int fabricNameId = pos.FabricID;
            foreach (var seam in pos.ParentPart.Seams)
            {
                // The seam-width texts are added only for matching seams too, so a seam for
                // another fabric leaves neither lines nor width labels.
                if (fabricNameId == seam.FabricNameId)
                {
                    foreach (var plottingPath in ToPlottingPath(seam, pos.SeamColor))
                    {

                        plottingPath.Id = seam.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }
                    // Each seam width can have several labels, and each one becomes a separate
                    // text on the piece.
                    foreach (var width in seam.SeamWidths)
                    {
                        foreach (var widthText in width.WidthTexts)
                        {
                            var t = GetText(widthText, fontType, pos.PartInfo, fontList);
                            plottingPiece.Texts.Add(t);
                        }
                    }
                }
            }
            //縫製線
            foreach (var sews in pos.ParentPart.Sews)
            {
                // Sew lines add no new geometry; they mark paths already in the list whose Id
                // equals a sew line's SrcId. Only paths added before this loop can be marked, so
                // link marks and anything added later are never flagged here.
                foreach (var sewLine in sews.SewLines)
                {
                    // Several paths can share one Id (a shape that gave more than one path), and
                    // all of them are marked.
                    foreach (var path in plottingPiece.Pathes)
                    {
                        if (path.Id == sewLine.SrcId)
                        {
                            path.IsSewLine = true;
                        }
                    }
                }
            }
            //リンクマーク
            foreach (var linkMark in pos.ParentPart.LinkMarks)
            {
                // Link marks come after the sew-line marking, and they are matched to seams and
                // sew lines through RefID in the type 6 mirror step.
                foreach (var plottingPath in ToPlottingPath(linkMark))
                {
                    {
                        plottingPath.Id = linkMark.Id;
                        plottingPiece.Pathes.Add(plottingPath);
                    }

                }
            }
            //文字
            foreach (var text in pos.ParentPart.Texts)
            {
                // The part's free texts are added last, after the seam labels, and like the others
                // they are still in part coordinates at this point.
                var plottingText = GetText(text, fontType, pos.PartInfo, fontList);
                plottingPiece.Texts.Add(plottingText);
            }
            //全体のtransform

            //①回転
            var p0 = new Point(pos.X0, pos.Y0);
            // The vector from (X0, Y0) to (X1, Y1) gives the starting rotation angle recorded on
            // the piece.
            var axisPoint = new Point(pos.X1, pos.Y1);    
            plottingPiece.RAngle = GetAngle(axisPoint - p0);

            //反転を行いたいときはパターンと原寸紙両方の回転を考えなければならない。
            //つまりパターンの回転分、反対に回転させておく必要がある。
            var tg = new TransformGroup();     
            //原寸紙で反転したときのためにパターンを反転しておく
            if(pos.IsMirrored)tg.Children.Add(new System.Windows.Media.ScaleTransform(1,-1,pos.ParentPart.X,pos.ParentPart.Y));

            // The placement axis is built from three position points, and its point0 to point1
            // direction sets the rotation applied to the geometry.
            var pa = new PositionAxis(pos.X0, pos.Y0, pos.X1, pos.Y1, pos.X2, pos.Y2);
            // Vector.AngleBetween gives a signed angle in degrees from the negative x direction;
            // for example, an axis pointing along (-1, 0) gives 0 and one pointing along (0, -1)
            // gives -90. That angle is then taken off RAngle.
            double angle = Vector.AngleBetween(new Vector(-1, 0), pa.point1 - pa.point0);

            //以前に原寸紙で回転したときに作成したパターンは反対に回転するため
            //角度を増やしてレイアウトしていますがPiece分の角度は有効なため増やした角度を減らす
            plottingPiece.RAngle -= angle;              
            
            //②回転
            var r = new RotateTransform(angle, pos.ParentPart.X, pos.ParentPart.Y);
            //③移動
            var mt = new TranslateTransform(-pos.ParentPart.X + pos.X0, -pos.ParentPart.Y + pos.Y0);
            // A TransformGroup applies its children in the order they were added: the optional
            // flip about (ParentPart.X, ParentPart.Y), then this rotation about the same point,
            // then the move. For example, with no rotation, a part point at (100, 50) and X0, Y0
            // of (10, 20), the move is (-90, -30), so the part point lands on (10, 20).
            tg.Children.Add(r);
            tg.Children.Add(mt);           

            #region TransForm後にかけるFlip系の処理
           
            #region  反転パターンの対応
            // The mirror copies below are made in part coordinates, before tg exists on any
            // geometry. They are added to the same lists, so they later receive tg along with the
            // originals.
            if (pos.ParentPart.isSetMirror)
            {
                // One mirror transform from GetMirrorTransform is shared by every path and text
                // copied for this position.
                var trans = GetMirrorTransform(pos);
                // mirrorType chooses what gets mirrored: 1 copies most paths and texts, 6 copies
                // only seam-type, sew and linked paths, and 0 replaces seam lines and adds extra
                // grain paths. Other values add nothing.
                if (pos.mirrorType == 1 && pos.ParentPart.isSetMirror)
                {
                    //線の反転
                    var count =plottingPiece.Pathes.Count;
                    // The count is read before the loop, so copies appended inside it are not
                    // visited again and mirrored a second time.
                    for (var i = 0; i < count; i++)
                    {

                        // Paths of type 10, type 7 and DimObj are not copied, and neither is any
                        // path whose Id is listed in the part's ExceptMirror shapes.
                        if (
                            (int)plottingPiece.Pathes[i].PlottingPathType != 10 &&
                            (int)plottingPiece.Pathes[i].PlottingPathType != 7 &&
                            plottingPiece.Pathes[i].PlottingPathType != PathType.DimObj &&
                            !pos.ParentPart.ExceptMirror.Shapes.Any(s=> s.Id ==plottingPiece.Pathes[i].Id))
                        {
                           // The copy takes the display and role flags of the source path but gets
                           // a new geometry below. RefID is not set on the copy.
                           var p = new PlottingPath
                            {
                                Color = plottingPiece.Pathes[i].Color,
                                IsPlotOut = plottingPiece.Pathes[i].IsPlotOut,
                                Id = plottingPiece.Pathes[i].Id,
                                IsView = plottingPiece.Pathes[i].IsView,
                                PlottingPathType = plottingPiece.Pathes[i].PlottingPathType,
                                IsSeamLine = plottingPiece.Pathes[i].IsSeamLine,
                                IsSewLine = plottingPiece.Pathes[i].IsSewLine,
                                Width = plottingPiece.Pathes[i].Width
                            };
                            // The source geometry is wrapped in a new PathGeometry that carries
                            // the mirror transform, so the original path keeps its own geometry.
                            var pg = new PathGeometry();
                            pg.AddGeometry(plottingPiece.Pathes[i].Geometry);
                            pg.Transform = trans;
                            p.Geometry = pg;
                            plottingPiece.Pathes.Add(p);
                        }
                    }

                    //テキストの反転
                    var c =plottingPiece.Texts.Count;
                    // As with the paths, c is read first, so mirrored texts added here are not
                    // mirrored again.
                    for (var y = 0; y < c; y++)
                    {
                        // Part info texts (by flag or by path type) and texts excluded by Id are
                        // left unmirrored.
                        if (!plottingPiece.Texts[y].IsPartInfo &&
                            plottingPiece.Texts[y].PlottingPathType != PathType.PartInfo &&
                            !pos.ParentPart.ExceptMirror.Shapes.Any(s=> s.Id ==plottingPiece.Texts[y].Id))
                        {
                            // The copy takes every listed property of the source text; the fields
                            // changed below are changed on this copy only.
                            var t = new PlottingText
                             {
                                 BaseAngle = plottingPiece.Texts[y].BaseAngle,
                                 Color = plottingPiece.Texts[y].Color,
                                 Font = plottingPiece.Texts[y].Font,
                                 Height = plottingPiece.Texts[y].Height,
                                 HOrigin = plottingPiece.Texts[y].HOrigin,
                                 IsPartInfo = plottingPiece.Texts[y].IsPartInfo,
                                 IsPlotOut = plottingPiece.Texts[y].IsPlotOut,
                                 IsVertical = plottingPiece.Texts[y].IsVertical,
                                 Location = plottingPiece.Texts[y].Location,
                                 Pitch = plottingPiece.Texts[y].Pitch,
                                 PitchLow = plottingPiece.Texts[y].PitchLow,
                                 PlottingPathType = plottingPiece.Texts[y].PlottingPathType,
                                 SlantAngle = plottingPiece.Texts[y].SlantAngle,
                                 Text = plottingPiece.Texts[y].Text,
                                 VOrigin = plottingPiece.Texts[y].VOrigin,
                                 X1 = plottingPiece.Texts[y].X1,
                                 X2 = plottingPiece.Texts[y].X2,
                                 Y1 = plottingPiece.Texts[y].Y1,
                                 Y2 = plottingPiece.Texts[y].Y2
                             };
                            // pt and, further down, tt refer to the same object as t, so every
                            // assignment through them changes the single new text.
                            var pt = t;
                            // The copy's text is run through MyuTextDecoder before its geometry is
                            // rebuilt, while the source text stays as it was.
                            pt.Text = MyuTextDecoder.Decode(plottingPiece.Texts[y].Text);
                            // The location and both end points are mirrored with the same
                            // transform, so the text keeps its baseline, now flipped.
                            pt.Location = trans.Transform(pt.Location);
                            var p1 = trans.Transform(new Point(pt.X1, pt.Y1));
                            var p2 = trans.Transform(new Point(pt.X2, pt.Y2));
                            pt.X1 = p1.X;
                            pt.Y1 = p1.Y;
                            pt.X2 = p2.X;
                            pt.Y2 = p2.Y;
                            var tt = pt;
                            // BaseAngle is worked out again from the mirrored location towards the
                            // mirrored second point.
                            tt.BaseAngle = GetAngle(pt.Location.X, pt.Location.Y, pt.X2, pt.Y2);
                            // The sign of this product tells whether the mirror reversed the
                            // text's direction; for example, p1.X five left of the location and
                            // p2.Y three above it gives -15.
                            var angle2 = (p1.X - pt.Location.X) * (p2.Y - pt.Location.Y);
                            //テキストの向きを補正する
                            if (angle2 <= 0)
                            {
                                // A product of zero or less takes the horizontal origin from
                                // GetWillSetHOrigin. The vertical origin is assigned to itself and
                                // so does not change.
                                pt.HOrigin = GetWillSetHOrigin(pt.HOrigin);
                                pt.VOrigin = pt.VOrigin;
                            }
                            //文字の再描画
                            if (fontType != 16)
                                pt.UpdateGeometry(fontType, fontList);
                            // For font type 16 the copy keeps the geometry it copied from the
                            // source, because it is not rebuilt.
                            plottingPiece.Texts.Add(pt);

                        }
                    }
                }
                else
                {
                    // Type 6 mirrors only lines that belong with sewing: paths of type 4, paths
                    // marked as sew lines, and link marks.
                    if (pos.mirrorType == 6 && pos.ParentPart.isSetMirror)
                    {
                        //立裁ちパターン
                        //線の反転
                        var count = plottingPiece.Pathes.Count;
                        // The count is read once, so copies appended in this loop are not copied
                        // again.
                        for (var i = 0; i < count; i++)
                        {
                            // Paths whose Id is in the part's ExceptMirror shapes are skipped here
                            // as well.
                            if (((int)plottingPiece.Pathes[i].PlottingPathType == 4 || plottingPiece.Pathes[i].IsSewLine
                                || plottingPiece.Pathes[i].PlottingPathType == PathType.LinkMark)
                                && !pos.ParentPart.ExceptMirror.Shapes.Any(s=> s.Id ==plottingPiece.Pathes[i].Id))
                            {
                                
                                // A link mark is mirrored only if its RefID names a seam-width
                                // source or a sew line's SrcId. A link mark that refers to neither
                                // is left alone.
                                if (plottingPiece.Pathes[i].PlottingPathType == PathType.LinkMark)
                                {
                                    // f stays true until a reference match is found; it is never
                                    // reset inside the loops, so one match is enough.
                                    var f = true;
                                    foreach (var s in pos.ParentPart.Seams)
                                    {
                                        foreach (var w in s.SeamWidths)
                                        {
                                            foreach (var v in w.SrcIDs)
                                            {
                                                if (v.Id == plottingPiece.Pathes[i].RefID)
                                                    f = false;
                                            }
                                        }
                                    }
                                    foreach (var sew in pos.ParentPart.Sews)
                                    {
                                        foreach (var idf in sew.SewLines)
                                        {
                                            if (idf.SrcId == plottingPiece.Pathes[i].RefID)
                                                f = false;
                                        }
                                    }
                                    // An unmatched link mark is skipped before any copy is made.
                                    if (f)
                                        continue;
                                }
                                //線の構造がターンバックがかかったときと同じなので使いまわしていく
                                var p = new PlottingPath
                                {
                                    Color = plottingPiece.Pathes[i].Color,
                                    IsPlotOut = plottingPiece.Pathes[i].IsPlotOut,
                                    Id = plottingPiece.Pathes[i].Id,
                                    IsView = plottingPiece.Pathes[i].IsView,
                                    PlottingPathType = plottingPiece.Pathes[i].PlottingPathType,
                                    IsSeamLine = plottingPiece.Pathes[i].IsSeamLine,
                                    IsSewLine = plottingPiece.Pathes[i].IsSewLine,
                                    Width = plottingPiece.Pathes[i].Width
                                };
                                // A mirrored sew line is always copied with IsPlotOut set to true,
                                // whatever the source path had.
                                if (p.IsSewLine)
                                {
                                    p.IsPlotOut = true;

                                }
                                // As for type 1, the copy's geometry wraps the source geometry
                                // with the mirror transform.
                                var pg = new PathGeometry();
                                pg.AddGeometry(plottingPiece.Pathes[i].Geometry);
                                pg.Transform = trans;
                                p.Geometry = pg;
                                plottingPiece.Pathes.Add(p);
                            }
                        }
                    }
                    else
                    {
                        // Type 0 only acts when the part has seams; with no seams nothing is added
                        // or removed.
                        if (pos.mirrorType == 0 && pos.ParentPart.isSetMirror)
                        {
                            //反転立裁ち
                            //既存の縫い代ラインを削除する
                            if (pos.ParentPart.Seams.Count != 0)
                            {
                                // Only seams for this position's fabric get a replacement line.
                                foreach (var seam in pos.ParentPart.Seams)
                                {
                                    if (seam.FabricNameId == fabricNameId)
                                    {
                                        // The replacement line runs between the seam's stored
                                        // mirror points and is given line color 1.
                                        var p1 = new Point(seam.MirrorX1,seam.MirrorY1);
                                        var p2 = new Point(seam.MirrorX2, seam.MirrorY2);
                                        // The line is turned into a path with the same
                                        // ToPlottingPath used for the part's own lines.
                                        var line = CretePolygonalLine(p1, p2);
                                        line.LineColor = 1;
                                        plottingPiece.Pathes.Add(ToPlottingPath(line));

                                    }
                                }
                                // The loop runs backwards so removing an entry does not shift the
                                // entries still to be checked; every path of type 10 is removed.
                                for (var i = plottingPiece.Pathes.Count - 1; i >= 0; i--)
                                {
                                    if ((int)plottingPiece.Pathes[i].PlottingPathType == 10)
                                        plottingPiece.Pathes.Remove(plottingPiece.Pathes[i]);
                                }
                                //同じ位置にGrainをプラスで作成する
                                foreach (var grain in pos.ParentPart.Grains)
                                {
                                    // Extra grain paths from makePath2 are added next to the ones
                                    // made earlier by makePath, and carry the same grain Id.
                                    foreach (var plottingPath in makePath2(grain, pos))
                                    {

                                        {
                                            plottingPath.Id = grain.Id;
                                            plottingPiece.Pathes.Add(plottingPath);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }          
            #endregion
            //テキストの置き方の調整
            if (fontType != 16)
            {
                // Texts are moved here, before the path loop below, because that loop only touches
                // texts when fontType is 16.
                foreach (var x in plottingPiece.Texts)
                {
                    // For a flipped position, a text's points are moved one by one and its
                    // geometry is rebuilt, instead of transforming the old geometry, which would
                    // draw it mirrored.
                    if (pos.IsMirrored)
                    {
                        // The location and both end points get the same tg as the paths, so the
                        // text lands in the same place relative to the piece.
                        x.Location = tg.Transform(x.Location);
                        var p = tg.Transform(new Point(x.X1, x.Y1));
                        var p2 = tg.Transform(new Point(x.X2, x.Y2));
                        x.X1 = p.X;
                        x.Y1 = p.Y;
                        x.X2 = p2.X;
                        x.Y2 = p2.Y;

                        // Angle and horizontal origin are redone for every text except part info
                        // texts that came from LoadTextRecoverPoint, that is, IsPartInfo with no
                        // PropText.
                        if (!x.IsPartInfo || pos.PropText != null)
                        {
                            x.BaseAngle = GetAngle(x.Location.X, x.Location.Y, x.X2, x.Y2);
                            x.HOrigin = GetWillSetHOrigin(x.HOrigin);
                            x.VOrigin = x.VOrigin;
                        }
                        //文字の再描画      
                        if (fontType != 16)
                            x.UpdateGeometry(fontType, fontList);
                    }
                    else
                    {
                        // Without a flip, the existing text geometry is wrapped with tg. The
                        // Location and end point fields are left in part coordinates.
                        var pg = new PathGeometry();         
                        pg.AddGeometry(x.Geometry);            
                        pg.Transform = tg;
                        x.Geometry = pg;
                    }
                }
            }
            #endregion

            //周囲を取る
            var groups = new PathGeometry();
            // The surroundings geometry is built from the piece before the loop below puts tg on
            // its paths.
            groups.AddGeometry(MyuPieceToPlotting(plottingPiece));
            plottingPiece.SurroundingsGeometry = groups;
            //パスとテキスト両方のTransFormを変えているがこれはPiecesが求められない
            foreach (var pl in plottingPiece.Pathes)
            {
                // Each path's geometry is wrapped in a new PathGeometry with tg, so originals and
                // mirror copies all get the same flip, rotation and move.
                var pg = new PathGeometry();         
                pg.AddGeometry(pl.Geometry);            
                pg.Transform = tg;
                pl.Geometry = pg;
            }

            // Texts only get tg here when fontType is 16; other font types were moved above.
            if (fontType == 16)
            {
                // For font type 16, texts skipped the step above, so their geometry is wrapped
                // with tg here instead. Mirrored type 1 texts keep the geometry copied from their
                // source.
                foreach (var tx in plottingPiece.Texts)
                {

                    var pg = new PathGeometry();             
                    pg.AddGeometry(tx.Geometry);           
                    pg.Transform = tg;
                    tx.Geometry = pg;
                }
            }           

            // Bounds are updated once every path and text has its final transform, so they match
            // the placed piece.
            plottingPiece.UpdateBounds();


            // The caller gets a new piece on each call. The static fields set at the start still
            // hold this position's part values afterwards.
            return plottingPiece;

        }

    }
}
