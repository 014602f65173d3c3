/*
 * Models a drill hole on a pattern piece: its centre point, radius, rule text and rule-point flag.
 * Each setter stores a value and raises a change notification only when it differs from the
 * current one, so repeated assignment is silent. The owning piece can be set only from within the
 * assembly and is left out of designer serialization, and Copy produces a detached duplicate.
 */
namespace Seldevik.PGM.Models {
    using System.ComponentModel;
    using System.Windows;


    public class PatternDrillHole : PatternEntity {

        private PatternPiece _Piece;

        private Point _Location;

        private double _Radius;

        private string _GRule;

        private bool _IsRulePoint;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PatternPiece Piece {
            get {
                return this._Piece;
            }
            internal set {
                // Reference comparison, so assigning the same piece again raises no notification.
                if (((object)this._Piece == (object)value)) {
                    return;
                }
                this._Piece = value;
                this.RaisePropertyChanged("Piece");
            }
        }

        public Point Location {
            get {
                return this._Location;
            }
            set {
                // Point compares by coordinates, so an equal point is ignored.
                if ((this._Location != value)) {
                    this._Location = value;
                    this.RaisePropertyChanged("Location");
                }
            }
        }

        public double Radius {
            get {
                return this._Radius;
            }
            set {
                // Exact double comparison; a radius differing only by rounding still notifies.
                if ((this._Radius == value)) {
                    return;
                }
                this._Radius = value;
                this.RaisePropertyChanged("Radius");
            }
        }

        public string GRule {
            get {
                return this._GRule;
            }
            set {
                if ((this._GRule != value)) {
                    this._GRule = value;
                    this.RaisePropertyChanged("GRule");
                }
            }
        }

        [DefaultValue(false)]
        public bool IsRulePoint {
            get {
                return this._IsRulePoint;
            }
            set {
                if ((this._IsRulePoint == value)) {
                    return;
                }
                this._IsRulePoint = value;
                this.RaisePropertyChanged("IsRulePoint");
            }
        }

        /// <summary>
        /// The copy leaves Piece unset, so it belongs to no piece until one is assigned.
        /// </summary>
        public PatternDrillHole Copy() {
            PatternDrillHole drill = new PatternDrillHole();
            drill.Location = this.Location;
            drill.GRule = this.GRule;
            drill.Radius = this.Radius;
            drill.IsRulePoint = this.IsRulePoint;
            return drill;
        }
    }
}
