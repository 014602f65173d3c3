/*
 * Holds one pattern design: a set of change-notifying file attributes plus collections of parts,
 * sizes, pieces and top-level entities. XAML content lands in Entities through the ContentProperty
 * attribute and IAddChild.AddChild. The two lazily created collections, Parts and Entities, each
 * carry a handler that points added items back at this design and clears that link on removal.
 * GetBounds and UpdateGeometry both walk the top-level entities and the pieces, in opposite order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace Seldevik.PGM.Models
{

	/// <summary>
	/// Marking Entities as the content property sends child elements written directly inside a
	/// PatternDesign in XAML into that collection.
	/// </summary>
	[ContentProperty("Entities")]
	public class PatternDesign : PatternEntity, IEntityOwner, IAddChild
	{
		/// <summary>
		/// Created on first read of Parts, so it stays null until something asks for it.
		/// </summary>
		private ObservableCollection<PatternPart> _parts;

		/// <summary>
		/// Backs Entities and is created lazily like _parts, with an ownership handler attached at
		/// creation.
		/// </summary>
		private ObservableCollection<PatternEntity> _entries;

		private string _name;

		private string _format;

		private string _createDate;

		private string _product;

		private string _author;

		private string _masterSize;

		private string _units;

		private string _appVersion;

		private string _gradingRuleTable;

		private double _tolerance;

		private LineFeedOption _lineFeed;

		private string _owner;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<PatternPart> Parts {
			// Creating the collection and subscribing in the same step means every part added
			// through this property passes through OnPatternPartEntriesChanged.
			get {
				if (this._parts == null) {
					this._parts = new ObservableCollection<PatternPart>();
					this._parts.CollectionChanged += this.OnPatternPartEntriesChanged;
				}
				return this._parts;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> Sizes {
			// Unlike Parts and Entities, this collection is created with the object and has no
			// change handler, so sizes carry no back-link to the design.
			get {
				return this._sizes;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<PatternPiece> Pieces {
			// Pieces are created eagerly and have no ownership handler, so their owner link is not
			// set by this class.
			get {
				return this._pieces;
			}
		}

		[Browsable(false)]
		public IEnumerable<PatternPlace> Places {
			// Filters Entities lazily on each enumeration. Places inside pieces are not included,
			// and touching Entities here may create the collection.
			get {
				foreach (PatternEntity patternEntry in this.Entities)
				{
					if (patternEntry is PatternPlace)
					{
						yield return (PatternPlace)patternEntry;
					}
				}
				yield break;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<PatternEntity> Entities {
			get {
				if (this._entries == null) {
					this._entries = new ObservableCollection<PatternEntity>();
					this._entries.CollectionChanged += this.OnPatternEntityEntriesChanged;
				}
				return this._entries;
			}
		}

		[LocalizedDisplayName("Name")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Name")]
		public string Name {
			get {
				return this._name;
			}
			// Each setter raises PropertyChanged only when the value actually changes. Strings
			// compare by content, so assigning an equal string raises nothing.
			set {
				if (this._name != value) {
					this._name = value;
					base.RaisePropertyChanged("Name");
				}
			}
		}

		[LocalizedDisplayName("Format")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Format")]
		public string Format {
			get {
				return this._format;
			}
			set {
				if (this._format != value) {
					this._format = value;
					base.RaisePropertyChanged("Format");
				}
			}
		}

		[LocalizedDisplayName("CreateDate")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_CreateDate")]
		public string CreateDate {
			get {
				return this._createDate;
			}
			set {
				if (this._createDate != value) {
					this._createDate = value;
					base.RaisePropertyChanged("CreateDate");
				}
			}
		}

		[LocalizedDisplayName("Product")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Product")]
		[Browsable(false)]
		public string Product {
			get {
				return this._product;
			}
			set {
				if (this._product != value) {
					this._product = value;
					base.RaisePropertyChanged("Product");
				}
			}
		}

		[LocalizedDisplayName("Author")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Author")]
		public string Author {
			get {
				return this._author;
			}
			set {
				if (this._author != value) {
					this._author = value;
					base.RaisePropertyChanged("Author");
				}
			}
		}

		[LocalizedDisplayName("MasterSize")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_MasterSize")]
		public string MasterSize {
			get {
				return this._masterSize;
			}
			set {
				if (this._masterSize != value) {
					this._masterSize = value;
					base.RaisePropertyChanged("MasterSize");
				}
			}
		}

		[LocalizedDisplayName("Units")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Units")]
		public string Units {
			get {
				return this._units;
			}
			set {
				if (this._units != value) {
					this._units = value;
					base.RaisePropertyChanged("Units");
				}
			}
		}

		[LocalizedDisplayName("AppVersion")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_AppVersion")]
		public string AppVersion {
			get {
				return this._appVersion;
			}
			set {
				if (this._appVersion != value) {
					this._appVersion = value;
					base.RaisePropertyChanged("AppVersion");
				}
			}
		}

		[LocalizedDisplayName("GradingRuleTable")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_GradingRuleTable")]
		public string GradingRuleTable {
			get {
				return this._gradingRuleTable;
			}
			set {
				if (this._gradingRuleTable != value) {
					this._gradingRuleTable = value;
					base.RaisePropertyChanged("GradingRuleTable");
				}
			}
		}

		[LocalizedDisplayName("Tolerance")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_Tolerance")]
		[Browsable(false)]
		public double Tolerance {
			get {
				return this._tolerance;
			}
			set {
				if (this._tolerance != value) {
					this._tolerance = value;
					base.RaisePropertyChanged("Tolerance");
				}
			}
		}

		[LocalizedDisplayName("LineFeed")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_LineFeed")]
		[Browsable(false)]
		public LineFeedOption LineFeed {
			get {
				return this._lineFeed;
			}
			set {
				if (this._lineFeed != value) {
					this._lineFeed = value;
					base.RaisePropertyChanged("LineFeed");
				}
			}
		}

		[LocalizedDisplayName("Owner")]
		[LocalizedCategory("FileAttribute")]
		[LocalizedDescription("Description_GradingRuleTable")]
		public string Owner {
			get {
				return this._owner;
			}
			set {
				if (this._owner != value) {
					this._owner = value;
					base.RaisePropertyChanged("Owner");
				}
			}
		}

		/// <summary>
		/// The XAML loader calls this for child objects. Anything that is not a PatternEntity is
		/// dropped without an error.
		/// </summary>
		void IAddChild.AddChild(object value) {
			if (value is PatternEntity) {
				this.Entities.Add((PatternEntity)value);
			}
		}

		/// <summary>
		/// Text content between elements is ignored.
		/// </summary>
		void IAddChild.AddText(string value) {
		}

		/// <summary>
		/// Combines the extents of top-level paths, places and texts; entities of any other type
		/// add nothing. Pieces are measured only when the top-level result is empty. For example,
		/// if the design has no top-level entities, the union of all piece contents is returned. If
		/// both levels are empty, Rect.Empty is returned.
		/// </summary>
		public Rect GetBounds() {
			// Starting from Rect.Empty works because a union with an empty rect yields the other
			// rect unchanged.
			Rect empty = Rect.Empty;
			foreach (PatternEntity patternEntry in this.Entities)
			{
				if (patternEntry is PatternPath)
				{
					empty = Rect.Union(empty, ((PatternPath)patternEntry).GetFastBounds());
				}
				else {
					if (patternEntry is PatternPlace)
					{
						empty = Rect.Union(empty, (patternEntry as PatternPlace).Bounds);
					}
					else {
						if (patternEntry is PatternText)
						{
							empty = Rect.Union(empty, (patternEntry as PatternText).GetBounds());
						}
					}
				}
			}
			// The fallback is chosen by emptiness, not by count. Top-level entities that
			// contribute only empty rects still lead to the pieces being measured.
			if (empty.IsEmpty) {
				foreach (PatternPiece patternPiece in this.Pieces)
				{
					foreach (PatternEntity patternEntry2 in patternPiece.Entities)
					{
						if (patternEntry2 is PatternPath)
						{
							PatternPath pp = (PatternPath)patternEntry2;
							empty = Rect.Union(empty, pp.GetFastBounds());
						}
						else {
							if (patternEntry2 is PatternPlace)
							{
								empty = Rect.Union(empty, (patternEntry2 as PatternPlace).Bounds);
							}
							else {
								if (patternEntry2 is PatternText)
								{
									empty = Rect.Union(empty, (patternEntry2 as PatternText).GetBounds());
								}
							}
						}
					}
				}
			}
			return empty;
		}

		/// <summary>
		/// Pieces are refreshed first, then top-level paths. Places and texts at the top level are
		/// not touched here.
		/// </summary>
		public void UpdateGeometry() {
			foreach (PatternPiece patternPiece in this.Pieces)
			{
				patternPiece.UpdateGeometry();
			}
			foreach (PatternEntity patternEntry in this.Entities)
			{
				if (patternEntry is PatternPath)
				{
					(patternEntry as PatternPath).UpdateGeometry();
				}
			}
		}

		private ObservableCollection<string> _sizes = new ObservableCollection<string>();

		private ObservableCollection<PatternPiece> _pieces = new ObservableCollection<PatternPiece>();

		/// <summary>
		/// Keeps each part's Design link in step with membership of Parts.
		/// </summary>
		private void OnPatternPartEntriesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Old items are detached before new ones are attached. When a Replace puts the same
			// part back in its own slot, the item therefore ends with Design set to this design.
			if (e.OldItems != null) {
				foreach (PatternPart patternPart in e.OldItems)
				{
					patternPart.Design = null;
				}
			}
			if (e.NewItems != null) {
				foreach (PatternPart patternPart2 in e.NewItems)
				{
					patternPart2.Design = this;
				}
			}
		}

		/// <summary>
		/// Keeps each entity's Owner in step with membership of Entities, using the same
		/// detach-then-attach order as the parts handler.
		/// </summary>
		private void OnPatternEntityEntriesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Clear raises a Reset event whose OldItems is null, so entities removed that way keep
			// their Owner value.
			if (e.OldItems != null) {
				foreach (PatternEntity patternEntry in e.OldItems)
				{
					patternEntry.Owner = null;
				}
			}
			if (e.NewItems != null) {
				foreach (PatternEntity patternEntry2 in e.NewItems)
				{
					patternEntry2.Owner = this;
				}
			}
		}
	}
}
