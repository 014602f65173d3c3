/*
 * Models a grid of size entries addressed by row and column. Each entry has a numeric size value
 * and a name built from its row and column names. PlottingSize keeps the grid dimensions and a
 * flat list of entries, and GetSizeIndex looks an entry up by its combined name. PlottingSizeIndex
 * raises change notifications for its editable fields and chooses its background brush by whether
 * its size value is zero.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.Plotting
{
	public class PlottingSize : ObservableObject
	{
		#region Fields
		/// <summary>
		/// RowCount and ColCount are stored separately from Sizes, and nothing here checks that the
		/// list matches them.
		/// </summary>
		private int _RowCount;

		private int _ColCount;

		private ObservableCollection<PlottingSizeIndex> _Sizes;
		#endregion

		#region Properties
		public int RowCount
		{
			get
			{
				return _RowCount;
			}
			set
			{
				if (_RowCount != value)
				{
					_RowCount = value;
					this.RaisePropertyChanged(() => this.RowCount);
				}
			}
		}

		public int ColCount
		{
			get
			{
				return _ColCount;
			}
			set
			{
				if (_ColCount != value)
				{
					_ColCount = value;
					this.RaisePropertyChanged(() => this.ColCount);
				}
			}
		}

		public ObservableCollection<PlottingSizeIndex> Sizes
		{
			get
			{
				if (_Sizes == null) _Sizes = new ObservableCollection<PlottingSizeIndex>();
				return _Sizes;
			}
		}
		#endregion

		#region Methods
		public int GetSizeIndex(string p)
		{
			// Returns the value of the first entry whose combined name matches, so later
			// duplicates are never reached. A missing name returns 0, the same result as an entry
			// whose value is 0.
			foreach (PlottingSizeIndex o in Sizes)
				if (o.Name == p)
					return o.SizeValue;

			return 0;

		}
		#endregion
	}
	public class PlottingSizeIndex : ObservableObject
	{
		#region Fields
		private int _Row;

		private int _Col;

		private int _SizeValue;

		private string _RowName;

		private string _ColName;

		private bool _IsChecked;
		private System.Windows.Media.Brush _BgColor;
		#endregion

		#region Properties
		public int Row
		{
			get
			{
				return _Row;
			}
			set
			{
				if (_Row != value)
				{
					_Row = value;
					this.RaisePropertyChanged(() => this.Row);
				}
			}
		}

		public int Col
		{
			get
			{
				return _Col;
			}
			set
			{
				if (_Col != value)
				{
					_Col = value;
					this.RaisePropertyChanged(() => this.Col);
				}
			}
		}

		public int SizeValue
		{
			get
			{
				return _SizeValue;
			}
			set
			{
				if (_SizeValue != value)
				{
					_SizeValue = value;
					this.RaisePropertyChanged(() => this.SizeValue);
				}
			}
		}

		public string Name
		{
			get
			{
				// Plain concatenation: RowName "A" and ColName "3" give "A3", and a null part adds
				// nothing. ToString returns this same text.
				return RowName + ColName;
			}
		}

		public string RowName
		{
			get
			{
				return _RowName;
			}
			set
			{
				if (_RowName != value)
				{
					_RowName = value;
					this.RaisePropertyChanged(() => this.RowName);
				}
			}
		}

		public string ColName
		{
			get
			{
				return _ColName;
			}
			set
			{
				if (_ColName != value)
				{
					_ColName = value;
					this.RaisePropertyChanged(() => this.ColName);
				}
			}
		}

		public bool IsChecked
		{
			get
			{
				return _IsChecked;
			}
			set
			{
				if (_IsChecked != value)
				{
					_IsChecked = value;
					this.RaisePropertyChanged(() => this.IsChecked);
				}
			}
		}

		public System.Windows.Media.Brush BgColor
		{
			get
			{
				// A new brush is built on each read from SizeValue alone: LightGray when it is 0
				// and LightSalmon otherwise.
				if (SizeValue == 0)
					return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
				return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightSalmon);
			}
			set
			{
				if (_BgColor != value)
				{
					_BgColor = value;
					this.RaisePropertyChanged(() => this.BgColor);
				}
			}

		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}
}
