using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Seldevik.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Seldevik.Plotting
{
	/// <summary>
	/// Defines a PlottingPieceGroup, which is are all the pieces from a source file.
	/// </summary>
	public class PlottingPieceGroup : ObservableObject
	{

		// Page of the group, file name (with full path) and piece group title
		PlottingPage cadViewPage;
		string fileName;
		string title;
		// Pieces of this group
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		ObservableCollection<PlottingPiece> pieces;
		// All available pieces
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		ObservableCollection<PlottingPiece> allPieces;
		// Piece group size definition for sorting
		PlottingSize size;
		// Selected plotting piece
		PlottingPiece selectedPiece;
		// --------------------------------+---------------------------------------------------------------------+--------------------------
		// Public properties
		// --------------------------------+---------------------------------------------------------------------+--------------------------
		
		/// <summary>
		/// Gets or sets the access to the virtual CadViewPage of this group.
		/// </summary>
		public PlottingPage CadViewPage
		{
			get
			{
				return cadViewPage;
			}
			set
			{
				if (!ReferenceEquals(cadViewPage, value))
				{
					cadViewPage = value;
					RaisePropertyChanged("CadViewPage");
				}
			}
		}

		/// <summary>
		/// Rebuilds the placements and bounds of the CadViewPage from the pieces.
		/// </summary>
		public void UpdateCadview()
		{
			// initialise page if it's null (new group)
			if (CadViewPage == null)
				CadViewPage = new PlottingPage();
			// Placements are rebuilt from scratch on every call, so calling it twice never
			// duplicates a piece.
			CadViewPage.Placements.Clear();
			// boundary of the page
			Rect bounds = Rect.Empty;
			// generate placements
			foreach (PlottingPiece p in Pieces)
			{
				PlottingPlacement t = new PlottingPlacement();
				t.IsSelected = false;
				t.Piece = p;
				t.Angle = 0;
				t.Location = new Point(p.OriginalX, p.OriginalY);
				// add placement to page
				CadViewPage.Placements.Add(t);
				// extend page boundary
				var pieceBounds = p.OriginalBounds;
				// Rect.Union with Rect.Empty returns the other rect, so the first piece seeds the
				// bounds without a special case.
				bounds = Rect.Union(bounds, p.OriginalBounds);
			}
			// set page boundary
			CadViewPage.PageBounds = bounds;
			// resize page
			if (!bounds.IsEmpty)
			{
				// Page Width takes the bounds height and Length the bounds width; a 100 x 40
				// extent gives Width 40, Length 100.
				CadViewPage.Width = bounds.Height;
				CadViewPage.Length = bounds.Width;
			}
		}
		
		/// <summary>
		/// Gets or sets the file name (with full path).
		/// </summary>
		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				if (fileName != value)
				{
					fileName = value;
					RaisePropertyChanged("FileName");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the piece group title.
		/// </summary>
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				if (title != value)
				{
					title = value;
					RaisePropertyChanged("Title");
				}
			}
		}

		// collection of pieces that can be sorted
		public ObservableCollection<PlottingPiece> Pieces
		{
			get { return pieces ?? (pieces = new ObservableCollection<PlottingPiece>()); }
		}

		// collection of all available pieces
		public ObservableCollection<PlottingPiece> AllPieces
		{
			get { return allPieces ?? (allPieces = new ObservableCollection<PlottingPiece>()); }
		}

		// size definitions for sort
		public PlottingSize Size
		{
			get
			{
				return size;
			}
			set
			{
				if (!ReferenceEquals(size, value))
				{
					size = value;
					RaisePropertyChanged("Size");
				}
			}
		}
		
		/// <summary>
		/// Gets the amount of pieces in this group.
		/// </summary>
		public int PieceCount
		{
			get { return Pieces.Count; }
		}

		/// <summary>
		/// Access to the currently selected plotting piece.
		/// </summary>
		public PlottingPiece SelectedPiece
		{
			get
			{
				return selectedPiece;
			}
			set
			{
				if (!ReferenceEquals(selectedPiece, value))
				{
					if (selectedPiece != null)
						selectedPiece.IsSelected = false;
					selectedPiece = value;
					if (selectedPiece != null)
						selectedPiece.IsSelected = true;
					RaisePropertyChanged("SelectedPiece");
				}
			}
		}

		// current index
		int currentIndex;

		public int CurrentIndex
		{
			get { return currentIndex; }
			set { currentIndex = value; }
		}

		/// <summary>
		/// Returns false when Size is null or when no entry in Size.Sizes is checked.
		/// </summary>
		public bool HasSelectedSize
		{
			get
			{
				// true if any size is checked
				if (Size != null)
				{
					foreach (PlottingSizeIndex index in Size.Sizes)
						if (index.IsChecked)
							return true;
				}
				return false;
			}
		}


		private double thickness = 4.0;
		
		/// <summary>
		/// Gets or sets the group thickness.
		/// </summary>
		public double GroupThickness
		{
			get { return thickness; }
			set
			{
				if (thickness != value)
				{
					thickness = value;
					RaisePropertyChanged("GroupThickness");
				}
			}
		}

		/// <summary>
		/// Uses Bounds, while UpdateCadview uses OriginalBounds, so the two extents can differ.
		/// </summary>
		internal void UpdateGroupDimension()
		{
			// compute bounding box
			Rect bounds = Rect.Empty;
			// With no pieces the union stays Rect.Empty, whose Width and Height are negative
			// infinity, and those become MaxWidth and MaxHeight.
			foreach (var piece in Pieces)
				bounds = Rect.Union(bounds, piece.Bounds);
			// update dimensions
			MaxHeight = bounds.Height;
			MaxWidth = bounds.Width;
		}

		private double height = 27.0;
		
		/// <summary>
		/// Gets or sets the maximum height.
		/// </summary>
		public double MaxHeight
		{
			get { return height; }
			set
			{
				if (height != value)
				{
					height = value;
					RaisePropertyChanged("MaxHeight");
				}
			}
		}

		double width = 27.0;

		/// <summary>
		/// Gets or sets the maximum width of this group.
		/// </summary>
		public double MaxWidth
		{
			get { return width; }
			set
			{
				if (width != value)
				{
					width = value;
					RaisePropertyChanged("MaxWidth");
				}
			}
		}

		// --------------------------------+---------------------------------------------------------------------+--------------------------
		// Constructor
		// --------------------------------+---------------------------------------------------------------------+--------------------------
		
		/// <summary>
		/// Constructs an empty PlottingPieceGroup instance.
		/// </summary>
		public PlottingPieceGroup()
		{
			// Any add, remove or clear of Pieces recomputes MaxWidth and MaxHeight, so the sort
			// and reforming loops recompute them once per item moved.
			Pieces.CollectionChanged += delegate {
				UpdateGroupDimension();
			};
		}

		// --------------------------------+---------------------------------------------------------------------+--------------------------
		// Methods for grouping reforming
		// --------------------------------+---------------------------------------------------------------------+--------------------------
		public void GroupReforming()
		{
			// 1. clear the Pieces collection
			Pieces.Clear();

			// 2. when sizeIndex is not empty then group by selected sizes, otherwise take all pieces
			if (Size == null)
			{
				int defaultSize = 0;
				// Each pass moves the item at index 0 from AllPieces to Pieces; the decrement and
				// increment cancel, so the loop ends only when AllPieces is empty.
				while (defaultSize < AllPieces.Count)
				{
					Pieces.Add(AllPieces[defaultSize]);
					AllPieces.Remove(AllPieces[defaultSize]);
					defaultSize -= 1;
					defaultSize += 1;
				}
			}
			else
			{
				// Pieces move from AllPieces to Pieces, so after this call AllPieces holds only
				// the pieces whose size is not ticked.
				foreach (var sizeIndex in Size.Sizes)
				{
					if (sizeIndex.IsChecked)
					{
						for (int piecesCount = 0; piecesCount < AllPieces.Count; piecesCount += 1)
						{
							if (allPieces[piecesCount].Size == sizeIndex.SizeValue)
							{
								Pieces.Add(AllPieces[piecesCount]);
								AllPieces.Remove(AllPieces[piecesCount]);
								// Removing shifts the next piece into the current slot, so the
								// index steps back to avoid skipping it.
								piecesCount -= 1;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves only the pieces of one size between AllPieces and Pieces, following that size's
		/// tick, instead of rebuilding the whole group.
		/// </summary>
		public void GroupReforming(int sizeValue)
		{
			bool sizeIsChecked = false;
			// Size must be set; an unknown sizeValue leaves sizeIsChecked false, which sends
			// pieces of that value back to AllPieces.
			foreach (var sizeIndex in Size.Sizes)
			{
				if (sizeIndex.SizeValue == sizeValue)
				{
					sizeIsChecked = sizeIndex.IsChecked;
					break;
				}
			}

			if (sizeIsChecked)
			{
				for (int count = 0; count < AllPieces.Count; count += 1)
				{
					if (AllPieces[count].Size == sizeValue)
					{
						Pieces.Add(AllPieces[count]);
						AllPieces.Remove(AllPieces[count]);
						count -= 1;
					}
				}
			}
			else
			{
				// The removal from Pieces steps the index back just like the loop above.
				for (int count = 0; count < Pieces.Count; count += 1)
				{
					if (Pieces[count].Size == sizeValue)
					{
						AllPieces.Add(Pieces[count]);
						Pieces.Remove(Pieces[count]);
						count -= 1;
					}
				}
			}
		}


		public void Sort(GroupSort sort)
		{
			// Sorting a copy and refilling Pieces keeps the same collection instance, so bindings
			// to Pieces stay attached.
			var piecesCopy = Pieces.ToList();
			switch (sort)
			{
				case GroupSort.SizeASC:
					piecesCopy.Sort((a, b) =>
					{
						if (a.Size < b.Size)
							return -1;
						if (a.Size > b.Size)
							return 1;
						return 0;
					});
					break;
				case GroupSort.SizeDESC:
					piecesCopy.Sort((a, b) =>
					{
						if (a.Size < b.Size)
							return 1;
						if (a.Size > b.Size)
							return -1;
						return 0;
					});
					break;
				case GroupSort.NameASC:
					piecesCopy.Sort((a, b) =>
					{
						// Uses string.CompareTo, which is culture-sensitive; only the sign of the
						// result is used.
						int result = a.Name.ToString().CompareTo(b.Name.ToString());
						if (result < 0)
							return -1;
						if (result > 0)
							return 1;
						return 0;
					});
					break;
				case GroupSort.NameDESC:
					piecesCopy.Sort((a, b) =>
					{
						int result = a.Name.ToString().CompareTo(b.Name.ToString());
						if (result < 0)
							return 1;
						if (result > 0)
							return -1;
						return 0;
					});
					break;
				case GroupSort.AreaASC:
					piecesCopy.Sort((a, b) =>
					{
						if (a.Area < b.Area)
							return -1;
						if (a.Area > b.Area)
							return 1;
						return 0;
					});
					break;
				case GroupSort.AreaDESC:
					piecesCopy.Sort((a, b) =>
					{
						if (a.Area < b.Area)
							return 1;
						if (a.Area > b.Area)
							return -1;
						return 0;
					});
					break;
			}
			// Clear and the re-adds each raise CollectionChanged and so rerun
			// UpdateGroupDimension.
			Pieces.Clear();
			foreach (var p in piecesCopy)
				Pieces.Add(p);
		}
	}

}
