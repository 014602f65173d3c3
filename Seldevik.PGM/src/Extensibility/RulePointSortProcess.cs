/*
 * Rotates each path's node list so that it starts at its first rule point, keeping the nodes'
 * cyclic order. Paths with no rule point, or that already start with one, stay as they are. The
 * step is tied to Lectra and reports order 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Extensibility
{
    [Export(typeof(IPostProcess))]
    public class RulePointSortProcess : IPostProcess
    {
        public CadManufacturer Manufacturer => CadManufacturer.Lectra;

        public int Order => 0;

        public void Process(PatternDesign design)
        {
            foreach (var piece in design.Pieces)
            {
                foreach (var path in piece.Pathes)
                {
                    // "ルールポイント"が1つ以上あり、先頭のノードの"ルールポイント"フラグがfalseの場合。
                    var rulePoints = path.Nodes.Where(_ => _.IsRulePoint).ToList();

                    if (rulePoints.Count <= 0 || path.Nodes.First().IsRulePoint == true) continue;

                    var tmp = new List<PatternNode>();

                    // Moves the leading non-rule-point nodes into tmp; for example A,B,R,C gives
                    // tmp A,B and, after the append below, R,C,A,B. The loop always stops at a
                    // rule point, because one exists and the first node is not one.
                    for (var i = 0; i < path.Nodes.Count; i++)
                    {
                        PatternNode node;
                        bool flag;

                        node = path.Nodes[i];
                        flag = node.IsRulePoint == false;
                        if (!flag) break;

                        tmp.Add(node);

                        path.Nodes.RemoveAt(i);

                        // Removing a node shifts the rest left, so stepping back keeps i at 0.
                        i--;
                    }

                    foreach (var node in tmp) path.Nodes.Add(node);
                }
            }
        }
    }
}
