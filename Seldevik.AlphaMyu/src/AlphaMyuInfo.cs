/*
 * Holds label data for pieces and the positions that link them, as plain settable properties, and
 * builds label text from a template. MyuPartInfo splits its '~'-separated infoString into rows and
 * repeats any row holding ?A or ?B once per fabric. It then swaps fixed tokens for FileName,
 * ProductNumber, PartName and Size, and GetRowCount and GetMaxLength measure that result. The
 * fabric list is made on the first read of Fabrics, and from then on GetPartInfo takes its
 * expanding path, so adding a fabric or building group text changes later GetPartInfo output.
 */
using Seldevik.ComponentModel;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

#nullable enable

namespace Seldevik.AlphaMyu
{
	public
	class MyuPartInfo : MyuText
	{
		string ld;
		public string FileName {
			get => ld;
			set	=> ld = value;
		}
		string le;
		public string PartName {
			get => le;
			set	=> le = value;
		}
		string lf;
		public string ProductNumber {
			get => lf;
			set	=> lf = value;
		}
		string lg;
		public string Size {
			get => lg;
			set	=> lg = value;
		}
		/// <summary>
		/// Stays null until Fabrics is read; GetPartInfo tests this field directly, so its null
		/// state decides whether rows are expanded and whether the text ends with '~'.
		/// </summary>
		ObservableCollection<Fabric>? lh;
		public ObservableCollection<Fabric> Fabrics
			=> lh ??= [];
		int li;
		public int Ver {
			get => li;
			set => li = value;
		}
		int lj;
		public int textAlign {
			get => lj;
			set => lj = value;
		}
		int lk;
		public int textDir {
			get => lk;
			set => lk = value;
		}
		string ll;
		public string infoString {
			get => ll;
			set => ll = value;
		}
		/// <summary>
		/// FileName, PartName, ProductNumber and Size are not set here and stay null until
		/// assigned.
		/// </summary>
		public MyuPartInfo()
		{
			Ver = 0;
			BaseAngle = 0;
			textDir = 0;
			infoString = @"I-1,R-1,CA-500-500,CR-R-2~I-2,R-1,CA-500-500̌b,CR-R-2~I-3,R-1,CA-500-500,CR-R-2~F-4,RS-L1/L2~C-5,RS-L3/L4~F-6,RS-Lh,F-7,RS-Cr~F-8,RS-Xv~";
			textAlign = 0;
		}
		public double GetRowCount()
		{
			var info = GetPartInfo();
			// Counts the '~' separators, since n separators give n+1 pieces; for example "a~b~"
			// splits into "a", "b" and "" and returns 2.
			var col = info.Split(['~']).Count() - 1;
			return col;
		}
		public double GetMaxLength()
		{
			var info = GetPartInfo();
			// The empty piece after a trailing '~' is included, so the result is 0 only when every
			// piece is empty; lengths are in UTF-16 chars.
			var col = info.Split(['~']);
			var maxLength = 0.0;
			foreach (var tar in col)
				if (maxLength < tar.Length)
					maxLength = tar.Length;

			return maxLength;
		}
		public string GetPartInfo()
		{
			var partList = infoString.Split(['~']).ToList();
			if (lh != null)
			{
				partList.RemoveLast();
				// Walks rows from the end so that rows inserted at i or after never shift the rows
				// still to be visited.
				for (int i = partList.Count - 1; i >= 0; i--)
				{
					if (partList[i].ToString().Contains("?A") || partList[i].ToString().Contains("?B"))
					{
						// Turns one template row into one row per fabric, in list order. With
						// fabrics F0, F1, F2, j=2 inserts a copy at i and fills the shifted
						// original at i+1 with F2, and j=1 does the same with F1, leaving T, F1,
						// F2. Then j=0 fills row i with F0. An empty list leaves the row with its
						// ?A and ?B.
						for (int j = lh.Count - 1; j >= 0; j--)
						{
							if (j != 0)
							{
								partList.Insert(i, partList[i]);
								partList[i + 1] = partList[i + 1].Replace("?A", lh[j].Name);
								partList[i + 1] = partList[i + 1].Replace("?B", lh[j].Count);
							}
							else
							{
								partList[i] = partList[i].Replace("?A", lh[j].Name);
								partList[i] = partList[i].Replace("?B", lh[j].Count);
							}
						}
					}
				}
			}

			// The rows are joined with '~', and an expanded text keeps the '~' that ends its last
			// row, so GetRowCount counts every row.
			var str = string.Join("~", partList) + (lh != null ? "~" : "");
			// Token swaps run after fabric expansion, so a fabric name containing a token is
			// swapped too, and a null property removes its token because string.Replace treats a
			// null replacement as empty.
			string remake = str.Replace(@"?S", FileName);
			remake = remake.Replace("PiL", ProductNumber);
			// "pi6-" has to be removed before "pi6" becomes Size; otherwise it would turn into
			// Size followed by '-'.
			remake = remake.Replace("pi6-", "");
			remake = remake.Replace("GR_Data", PartName);
			remake = remake.Replace("pi6", Size);
			return remake;
		}
		/// <summary>
		/// The prefix comes from an exact match of angleType against the backslash codes, and any
		/// other value, null included, gives STK. Lines are joined by AppendLine with no trailing
		/// newline, and no fabrics gives an empty string.
		/// </summary>
		private string GetFabricLines(string angleType)
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (var fabric in Fabrics)
			{
				if (!first)
				{
					sb.AppendLine();
				}
				if (angleType == @"\XD")
				{
					sb.Append(string.Format(@"XD {0} * {1}",  fabric.Name, fabric.Count));
				}
				else if( angleType == @"\YD")
				{
						sb.Append(string.Format(@"YD {0} * {1}", fabric.Name, fabric.Count));
				}
				else 
				{
						sb.Append(string.Format(@"STK {0} * {1}", fabric.Name, fabric.Count));
				}
			
				first = false;
			}
			return sb.ToString();
		}
		private string GetFabricLines()
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (var fabric in Fabrics)
			{
				if (!first)
				{
					sb.AppendLine();
				}
				// Same layout as the angle overload, but every line starts with FABRIC.
				sb.Append(string.Format(@"FABRIC {0} {1}", fabric.Name, fabric.Count));
				first = false;
			}
			return sb.ToString();
		}
		public void AddFabric(string fabricName, int count)
		{
			// Reading Fabrics creates the list if needed, which switches GetPartInfo to its
			// expanding path.
			Fabrics.Add(new Fabric(fabricName, count));
		}

		public string GetPartInfoForGroup()
		{
			return string.Format(@"PIECE NAME {0}, {1}, SIZE {2}", PartName, GetFabricLines(), Size);
		}
	}

	public
	class Fabric
	{
		string ln;
		public string Name
		{
			get => ln;
			set
			{
				if (ln != value)
					ln = value;
			}
		}
		string lo;
		public string Count
		{
			get => lo;
			set
			{
				if (lo != value)
					lo = value;
			}
		}
		public Fabric(string name, int count)
		{
			Name = name;
			// Count is kept as the integer's text so that GetPartInfo can put it straight in place
			// of ?B.
			Count = count.ToString();
		}
	}

	public
	class MyuPitch : MyuElement
	{
		double lp;
		public double Dist {
			get => lp;
			set	=> lp = value;
		}
		double lq;
		public double Angle {
			get => lq;
			set	=> lq = value;
		}
	}

	public
	class MyuPoint : ObservableObject
	{
		double lr;
		public double X {
			get => lr;
			set => lr = value;
		}
		double ls;
		public double Y {
			get => ls;
			set	=> ls = value;
		}
		/// <summary>
		/// A new point is built from X and Y on each read, so changing the returned value leaves X
		/// and Y as they were.
		/// </summary>
		public System.Windows.Point Location
			=> new(X, Y);
		int lt;
		public int Type {
			get => lt;
			set	=> lt = value;
		}
		int lu;
		public int Num {
			get => lu;
			set	=> lu = value;
		}
		public override string ToString()
		{
			// Returns the runtime type name, so a subclass shows its own name.
			return GetType().Name;
		}
	}

	public
	class MyuPos : MyuElement
	{
		double lv;
		/// <summary>
		/// These attributes are only metadata for designers and serializers; the fields start at 0
		/// because of their type, not because of the attributes.
		/// </summary>
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double X0 {
			get => lv;
			set	=> lv = value;
		}
		double lw;
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double Y0 {
			get => lw;
			set	=> lw = value;
		}
		double lx;
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double X1 {
			get => lx;
			set	=> lx = value;
		}
		double ly;
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double Y1 {
			get => ly;
			set => ly = value;
		}
		double lz;
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double X2 {
			get => lz;
			set	=> lz = value;
		}
		double ma;
		[System.ComponentModel.Category("Transform")]
		[System.ComponentModel.DefaultValue(0)]
		public double Y2 {
			get => ma;
			set => ma = value;
		}

		int mb;
		[System.ComponentModel.DefaultValue(0)]
		public int FabricID {
			get => mb;
			set	=> mb = value;
		}

		bool mc;
		[System.ComponentModel.DefaultValue(false)]
		public bool IsMirrored {
			get => mc;
			set	=> mc = value;
		}
		bool md;
		public bool IsMirror {
			get => md;
			set	=> md = value;
		}
		int me;
		public int mirrorType {
			get => me;
			set => me = value;
		}

		/// <summary>
		/// Only Arrange, SeamColor, ParentPart and MasterID raise change notifications, and only
		/// when the value differs; the other setters assign without notice.
		/// </summary>
		string? mf;
		public string? Arrange {
			get => mf;
			set
			{
				if (mf != value)
				{
					mf = value;
					RaisePropertyChanged(nameof(Arrange));
				}
			}
		}
		int mg;
		public int SeamColor
		{
			get => mg;
			set
			{
				if (mg != value)
				{
					mg = value;
					RaisePropertyChanged(nameof(SeamColor));
				}
			}
		}

		MyuPart mh;
		public MyuPart ParentPart {
			get => mh;
			// Only code in this assembly can change the part a position belongs to.
			internal set
			{
				if (mh != value)
				{
					mh = value;

					RaisePropertyChanged(nameof(ParentPart));
				}
			}
		}

		MyuPartInfo mi;
		public MyuPartInfo PartInfo {
			get => mi;
			set {
				if (mi != value)
					mi = value;
			}
		}

		MyuDimObj mj;
		public MyuDimObj DimObj {
			get => mj;
			set {
				if (mj != value)
					mj = value;
			}
		}

		MyuPropText mk;
		public MyuPropText PropText {
			get => mk;
			set {
				if(mk != value)
					mk = value;
			}
		}
		int ml;
		public int MasterID {
			get => ml;
			set
			{
				if (ml != value)
				{
					ml = value;
					RaisePropertyChanged(nameof(MasterID));
				}
			}
		}
	}

	public
	class MyuPropText : ObservableObject
	{
		ObservableCollection<MyuText>? mm;
		public ObservableCollection<MyuText> Texts
		{
			// Created on the first read, so Texts never returns null.
			get
			{
				if (mm == null)
				{
					mm = new ObservableCollection<MyuText>();
				}
				return mm;
			}
		}
	}
}
