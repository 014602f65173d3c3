/*
 * Pairs a plotting piece with a split point. Replacing Piece raises a change notification, but
 * SplitPoint is a plain property that raises none, so bindings do not see changes to it. Both
 * constructors set the split point to (0,0).
 */
using Seldevik.ComponentModel;
using System.Windows;

namespace Seldevik.Plotting
{
    public class PlottingLargePiece : ObservableObject
    {
        #region Private Fields

        private PlottingPiece _piece;
        private Point _splitPoint;

        #endregion Private Fields

        #region Public Properties

        public PlottingPiece Piece
        {
            get => _piece;
            set
            {
                if (_piece == value) return;

                _piece = value;

                RaisePropertyChanged(nameof(Piece));
            }
        }

        #endregion Public Properties

        #region Constructors
        public PlottingLargePiece()
        {
            _splitPoint = new Point();
        }
        public PlottingLargePiece(
            PlottingPiece piece)
        {
            Piece = piece;
            _splitPoint = new Point();
        }
        #endregion Constructors

        #region Properties

        public Point SplitPoint
        {
            get => _splitPoint;
            set => _splitPoint = value;
        }

        #endregion Properties
    }
}
