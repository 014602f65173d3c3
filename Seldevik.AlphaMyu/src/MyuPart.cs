/*
 * Models one pattern part: its position, layer and size values, three info coordinate pairs, two
 * mirror coordinate pairs, and a set of observable collections of marks, lines, seams and texts.
 * Each collection is created empty the first time its property is read, so these getters never
 * return null. Only the Poss collection is watched: its change handler keeps each MyuPos's
 * ParentPart pointing at the part that holds it. The copy constructor copies scalar settings only,
 * while Clone makes a shallow copy whose collection fields refer to the same instances as the
 * source. Only Comment and ExceptMirror raise property-change notifications when set.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Seldevik.AlphaMyu
{
    public class MyuPart : MyuElement
    {
        private int masterId_;
        private double x_;
        private double y_;
        private int layer_;
        private int size_;
        private int loopStat_;

        private bool isShowInfo_;
        private string name_;

        /// <summary>
        /// Private-info flag and the three info coordinate pairs are copied together by the copy
        /// constructor.
        /// </summary>
        private bool isPrivateInfo_;
        private double infoX1_;
        private double infoY1_;
        private double infoX2_;
        private double infoY2_;
        private double infoX3_;
        private double infoY3_;
        private string fabricName_;
        private string sizeName_;

        /// <summary>
        /// Mirror flag plus two coordinate pairs, also carried over by the copy constructor.
        /// </summary>
        private bool isSetMirror_;
        private double mirrorX1_;
        private double mirrorY1_;
        private double mirrorX2_;
        private double mirrorY2_;

        /// <summary>
        /// Collection backing fields stay null until their property is first read; the properties
        /// below allocate them on demand.
        /// </summary>
        private ObservableCollection<MyuFabricInfo> fabricInfos_;

        private string comment_;

        private ObservableCollection<MyuPos> poss_;
        private ObservableCollection<MyuLine> lines_;
        private ObservableCollection<MyuGrain> grains_;
        private ObservableCollection<MyuContraction> contractions_;
        private ObservableCollection<MyuExtend> extends_;
        private ObservableCollection<MyuGather> gathers_;
        private ObservableCollection<MyuCrossmark> crossMarks_;
        private ObservableCollection<MyuBustPoint> bustpoints_;
        private ObservableCollection<MyuHangingHole> hangingHoles_;
        private ObservableCollection<MyuArrowHead> arrowHeads_;
        private ObservableCollection<MyuPadding> paddings_;
        private ObservableCollection<MyuDrill> drills_;
        private ObservableCollection<MyuNotch> notches_;
        private ObservableCollection<MyuStitch> stitchses_;
        private ObservableCollection<MyuButton> buttons_;
        private ObservableCollection<MyuLinkMark> linkMarks_;
        private ObservableCollection<MyuSeam> seams_;
        private ObservableCollection<MyuSewLines> sews_;

        /// <summary>
        /// Created eagerly, unlike the collections, so ExceptMirror starts non-null and becomes
        /// null only if null is assigned to it.
        /// </summary>
        private MyuExceptMirror exceptMirror_ = new MyuExceptMirror();

        private ObservableCollection<MyuText> texts_;

        /// <summary>
        /// Leaves every collection unallocated; each one appears on first access through its
        /// property.
        /// </summary>
        public MyuPart()
        {
        }

        /// <summary>
        /// Copies name, ID, masterId, position, layer, size, LoopStat, the info fields and the
        /// mirror fields; fabricName, SizeName, Comment, FabricInfos and all mark collections are
        /// not copied, and ExceptMirror gets a fresh default from its field initializer.
        /// </summary>
        public MyuPart(MyuPart part)
        {
            name = part.name;
            //---General
            ID = part.ID;
            masterId = part.masterId;

            X = part.X;
            Y = part.Y;

            Layer = part.Layer;
            Size = part.Size;

            LoopStat = part.LoopStat;

            //---Info
            isShowInfo = part.isShowInfo;
            isPrivateInfo = part.isPrivateInfo;

            infoX1 = part.infoX1;
            infoY1 = part.infoY1;
            infoX2 = part.infoX2;
            infoY2 = part.infoY2;
            infoX3 = part.infoX3;
            infoY3 = part.infoY3;

            //---ToMirror
            isSetMirror = part.isSetMirror;

            mirrorX1 = part.mirrorX1;
            mirrorY1 = part.mirrorY1;
            mirrorX2 = part.mirrorX2;
            mirrorY2 = part.mirrorY2;
        }

        public int masterId
        {
            get => masterId_;
            set => masterId_ = value;
        }

        public double X
        {
            get => x_;
            set => x_ = value;
        }

        public double Y
        {
            get => y_;
            set => y_ = value;
        }

        public int Layer
        {
            get => layer_;
            set => layer_ = value;
        }

        public int Size
        {
            get => size_;
            set => size_ = value;
        }

        public int LoopStat
        {
            get => loopStat_;
            set => loopStat_ = value;
        }

        public bool isShowInfo
        {
            get => isShowInfo_;
            set => isShowInfo_ = value;
        }

        public string name
        {
            get => name_;
            set => name_ = value;
        }

        public bool isPrivateInfo
        {
            get => isPrivateInfo_;
            set => isPrivateInfo_ = value;
        }

        public double infoX1
        {
            get => infoX1_;
            set => infoX1_ = value;
        }

        public double infoY1
        {
            get => infoY1_;
            set => infoY1_ = value;
        }

        public double infoX2
        {
            get => infoX2_;
            set => infoX2_ = value;
        }

        public double infoY2
        {
            get => infoY2_;
            set => infoY2_ = value;
        }

        public double infoX3
        {
            get => infoX3_;
            set => infoX3_ = value;
        }

        public double infoY3
        {
            get => infoY3_;
            set => infoY3_ = value;
        }

        public string fabricName
        {
            get => fabricName_;
            set => fabricName_ = value;
        }

        public string SizeName
        {
            get { return sizeName_; }
            set { sizeName_ = value; }
        }

        public bool isSetMirror
        {
            get => isSetMirror_;
            set => isSetMirror_ = value;
        }

        public double mirrorX1
        {
            get => mirrorX1_;
            set => mirrorX1_ = value;
        }

        public double mirrorY1
        {
            get => mirrorY1_;
            set => mirrorY1_ = value;
        }

        public double mirrorX2
        {
            get => mirrorX2_;
            set => mirrorX2_ = value;
        }

        public double mirrorY2
        {
            get => mirrorY2_;
            set => mirrorY2_ = value;
        }

        /// <summary>
        /// Lazy creation: the first read allocates an empty collection and stores it, so later
        /// reads return the same instance.
        /// </summary>
        public ObservableCollection<MyuFabricInfo> FabricInfos =>
            fabricInfos_ ?? (fabricInfos_ = new ObservableCollection<MyuFabricInfo>());

        public string Comment
        {
            get => comment_;
            set
            {
                // String == compares by value, so assigning equal text raises no notification.
                if (comment_ == value) return;

                comment_ = value;
                RaisePropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// Only the getter creates poss_, so the handler is attached exactly once, at the same
        /// moment the collection is allocated, and every position added through Poss passes through
        /// OnPosChanged.
        /// </summary>
        public ObservableCollection<MyuPos> Poss
        {
            get
            {
                if (poss_ != null) return poss_;

                poss_ = new ObservableCollection<MyuPos>();
                poss_.CollectionChanged += OnPosChanged;

                return poss_;
            }
        }

        /// <summary>
        /// Same lazy pattern as FabricInfos; none of these collections has a change handler, so
        /// their items get no back-reference to the part.
        /// </summary>
        public ObservableCollection<MyuLine> Lines => lines_ ?? (lines_ = new ObservableCollection<MyuLine>());

        public ObservableCollection<MyuGrain> Grains => grains_ ?? (grains_ = new ObservableCollection<MyuGrain>());

        public ObservableCollection<MyuContraction> Contractions =>
            contractions_ ?? (contractions_ = new ObservableCollection<MyuContraction>());

        public ObservableCollection<MyuExtend> Extends => extends_ ?? (extends_ = new ObservableCollection<MyuExtend>());

        public ObservableCollection<MyuGather> Gathers => gathers_ ?? (gathers_ = new ObservableCollection<MyuGather>());

        public ObservableCollection<MyuCrossmark> CrossMarks =>
            crossMarks_ ?? (crossMarks_ = new ObservableCollection<MyuCrossmark>());

        public ObservableCollection<MyuBustPoint> Bustpoints =>
            bustpoints_ ?? (bustpoints_ = new ObservableCollection<MyuBustPoint>());

        public ObservableCollection<MyuHangingHole> HangingHoles =>
            hangingHoles_ ?? (hangingHoles_ = new ObservableCollection<MyuHangingHole>());

        public ObservableCollection<MyuArrowHead> ArrowHeads =>
            arrowHeads_ ?? (arrowHeads_ = new ObservableCollection<MyuArrowHead>());

        public ObservableCollection<MyuPadding> Paddings =>
            paddings_ ?? (paddings_ = new ObservableCollection<MyuPadding>());

        public ObservableCollection<MyuDrill> Drills => drills_ ?? (drills_ = new ObservableCollection<MyuDrill>());

        public ObservableCollection<MyuNotch> Notches => notches_ ?? (notches_ = new ObservableCollection<MyuNotch>());

        public ObservableCollection<MyuStitch> Stitchses =>
            stitchses_ ?? (stitchses_ = new ObservableCollection<MyuStitch>());

        public ObservableCollection<MyuButton> Buttons => buttons_ ?? (buttons_ = new ObservableCollection<MyuButton>());

        public ObservableCollection<MyuLinkMark> LinkMarks =>
            linkMarks_ ?? (linkMarks_ = new ObservableCollection<MyuLinkMark>());

        public ObservableCollection<MyuSeam> Seams => seams_ ?? (seams_ = new ObservableCollection<MyuSeam>());

        public ObservableCollection<MyuSewLines> Sews => sews_ ?? (sews_ = new ObservableCollection<MyuSewLines>());

        public MyuExceptMirror ExceptMirror
        {
            get => exceptMirror_;
            set
            {
                // Reference comparison: assigning a different but equal-looking MyuExceptMirror
                // still replaces the field and notifies.
                if (ReferenceEquals(exceptMirror_, value)) return;

                exceptMirror_ = value;
                RaisePropertyChanged(nameof(ExceptMirror));
            }
        }

        public ObservableCollection<MyuText> Texts => texts_ ?? (texts_ = new ObservableCollection<MyuText>());

        /// <summary>
        /// MemberwiseClone copies field values, so the clone's collection fields, once allocated,
        /// refer to the same collection objects as the original, and poss_ keeps its handler bound
        /// to the original part.
        /// </summary>
        public MyuPart Clone()
        {
            return (MyuPart) MemberwiseClone();
        }

        /// <summary>
        /// Reassigns back-references after a change to Poss: removed items lose their parent and
        /// added items gain this part. For a Move, the same item is in both lists, so it is first
        /// cleared and then set again, ending with ParentPart == this. For a Replace, the old item
        /// is detached and the new one attached.
        /// </summary>
        private void OnPosChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ObservableCollection.Clear raises a Reset with no OldItems, so positions removed by
            // Clear keep whatever ParentPart they had.
            if (e.OldItems != null)
                if (e.OldItems.Count > 0)
                {
                    foreach (MyuPos o in e.OldItems)
                        o.ParentPart = null;
                }

            // Runs after the old-items pass, so an item listed in both ends up attached to this
            // part.
            if (e.NewItems != null)
                if (e.NewItems.Count > 0)
                {
                    foreach (MyuPos o in e.NewItems)
                        o.ParentPart = this;
                }
        }
    }
}
