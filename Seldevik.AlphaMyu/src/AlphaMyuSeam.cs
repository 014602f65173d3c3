/*
 * Describes seams as data. A seam carries mirror indices and endpoints plus lists of corners,
 * widths and extended notches, and each corner holds its own shapes, notches, two notch figures
 * and source lines. Every collection is created on its first read, so those getters never return
 * null. Most setters compare before they assign, and only the two notch-figure properties of a
 * corner raise change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
	public
	class MyuSeam : ObservableObject
	{
		int mn;
		public int Id {
			get => mn;
			set {
				if (mn != value)
					mn = value;
			}
		}
		int mo;
		public int FabricNameId
		{
			get => mo;
			set
			{
				if (mo != value)
					mo = value;
			}
		}
		int mp;
		/// <summary>
		/// MirrorIdxS and MirrorIdxE are stored as given; nothing here checks them against the
		/// seam's lists.
		/// </summary>
		public int MirrorIdxS {
			get => mp;
			set {
				if(mp != value)
					mp = value;
			}
		}
		int mq;
		public int MirrorIdxE {
			get => mq;
			set {
				if(mq != value)
					mq = value;
			}
		}
		double mr;
		public double MirrorX1 {
			get => mr;
			set {
				if (mr != value)
					mr = value;
			}
		}
		double ms;
		public double MirrorY1 {
			get => ms;
			set {
				if(ms != value)
					ms = value;
			}
		}
		double mt;
		public double MirrorX2 {
			get => mt;
			set {
				if (mt != value)
					mt = value;
			}
		}
		double mu;
		public double MirrorY2 {
			get => mu;
			set {
				if(mu != value)
					mu = value;
			}
		}

		/// <summary>
		/// These are ObservableCollections, so adding or removing items notifies bound views even
		/// though the seam's own setters raise nothing.
		/// </summary>
		ObservableCollection<MyuSeamCorner>? mv;
		public ObservableCollection<MyuSeamCorner> SeamCorners
			=> mv ??= [];
		ObservableCollection<MyuSeamWidth>? mw;
		public ObservableCollection<MyuSeamWidth> SeamWidths
			=> mw ??= [];
		ObservableCollection<MyuSeamExtendNotch>? mx;
		public ObservableCollection<MyuSeamExtendNotch> SeamExtendNotch
			=> mx ??= [];

		/// <summary>
		/// Values of MyuPoint.Type: 2 starts a three-point arc and 3 a Bézier run, as
		/// MyuGeometryBuilder reads them. No file says which number marks a control point; 4 is a
		/// value no other point type uses.
		/// </summary>
		public enum PointType { LongKeyNode = 2, SmoothedNode = 3, ControlPoint = 4 }
	}

	public
	class MyuSeamCorner : ObservableObject
	{
		string my;
		public string Type
		{
			get => my;
			set {
				if(my != value)
					my = value;
			}
		}
		bool mz;
		public bool Skip
		{
			get => mz;
			set {
				if (mz != value)
					mz = value;
			}
		}
		/// <summary>
		/// Shapes is a plain List, so changing it raises no collection notifications, unlike
		/// SeamNotches and SeamSrcLines.
		/// </summary>
		List<MyuShape>? na;
		public List<MyuShape> Shapes => na ??= [];
		ObservableCollection<MyuSeamNotch>? nb;
		public ObservableCollection<MyuSeamNotch> SeamNotches => nb ??= [];
		/// <summary>
		/// Starts null, and unlike the lists the figures are not created on demand, so they have to
		/// be assigned before use.
		/// </summary>
		MyuSeamNotchFig nc;
		public MyuSeamNotchFig SeamNotchesFig0
		{
			get => nc;
			set {
				if (nc != value)
				{
					nc = value;
					RaisePropertyChanged(nameof(SeamNotchesFig0));
				}
			}
		}
		MyuSeamNotchFig nd;
		public MyuSeamNotchFig SeamNotchesFig1
		{
			get => nd;
			set {
				if (nd != value)
				{
					nd = value;
					RaisePropertyChanged(nameof(SeamNotchesFig1));
				}
			}
		}
		ObservableCollection<MyuLine>? ne;
		public ObservableCollection<MyuLine> SeamSrcLines => ne ??= [];
	}

	public
	class MyuSeamExtendNotch : ObservableObject
	{
		double nf;
		public double FixLen
		{
			get => nf;
			set {
				if (nf != value)
					nf = value;
			}
		}
		double ng;
		public double Width
		{
			get => ng;
			set {
				if (ng != value)
					ng = value;
			}
		}
		/// <summary>
		/// LinkUid, FigType and LenType are kept as double, and the setters compare them with exact
		/// equality.
		/// </summary>
		double nh;
		public double LinkUid
		{
			get => nh;
			set {
				if (nh != value)
					nh = value;
			}
		}
		double ni;
		public double FigType
		{
			get => ni;
			set {
				if (ni != value)
					ni = value;
			}
		}
		double nj;
		public double LenType
		{
			get => nj;
			set {
				if (nj != value)
					nj = value;
			}
		}
		List<MyuShape>? nk;
		public List<MyuShape> Shapes => nk ??= [];
	}


	public
	class MyuSeamNotch : ObservableObject
	{
		/// <summary>
		/// Holds only numbers, with no shape list, unlike the extended notch and the notch figure.
		/// </summary>
		double nl;
		public double AngleType
		{
			get => nl;
			set {
				if (nl != value)
					nl = value;
			}
		}
		double nm;
		public double FigType
		{
			get => nm;
			set {
				if (nm != value)
					nm = value;
			}
		}
		double nn;
		public double LenType
		{
			get => nn;
			set {
				if (nn != value)
					nn = value;
			}
		}
		double no;
		public double Width0
		{
			get => no;
			set {
				if (no != value)
					no = value;
			}
		}
		double np;
		public double Width1
		{
			get => np;
			set {
				if (np != value)
					np = value;
			}
		}
	}
	
	public
	class MyuSeamNotchFig : ObservableObject
	{
		/// <summary>
		/// Exist assigns without the equality check the other setters use, which has the same
		/// effect here because no notification is raised.
		/// </summary>
		bool nq;
		public bool Exist {
			get => nq;
			set => nq = value;
		}
		double nr;
		public double AngleRealType
		{
			get => nr;
			set {
				if (nr != value)
					nr = value;
			}
		}
		double ns;
		public double FixLen
		{
			get => ns;
			set {
				if (ns != value)
					ns = value;
			}
		}
		List<MyuShape>? nt;
		public List<MyuShape> Shapes => nt ??= [];
	}
}
