/*
 * Holds a design's descriptive metadata, its fabrics, parts and grading regions, and its fit, size
 * and view objects. Setting OriginalFileName to a new value pushes that name into commonPartInfo,
 * when it is present, and into the PartInfo of every Poss entry of every part, which keeps the
 * file name consistent across the design. Only DigitizeFit and Size raise change notifications.
 * The metadata properties are plain stored values, and the collections and Views are created on
 * first read.
 */
using System;
using Seldevik.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Seldevik.AlphaMyu
{
    public class MyuDesign : MyuElement
    {
        private string originalFileName;
        public string OriginalFileName
        {
            get
            {
                return originalFileName;
            }
            set
            {
                // Assigning the same value skips the propagation entirely, so nothing downstream
                // is rewritten.
                if (originalFileName != value)
                {
                    // commonPartInfo may not be set yet on a new or loading design; it is then skipped.
                    originalFileName = value;
                    // 스카우트로 Change시 설계힘의 파일이름 변경( 구입할 부속처럼 Part 안에 있으므로 함께 변경한다.)
                    if (commonPartInfo != null)
                        commonPartInfo.FileName = value;
                    // 패턴자료에 있는 파일이름 변경
                    foreach (var i in Parts)
                    {
                        // Walks every Poss entry of every current part and expects each entry to
                        // have a non-null PartInfo. A part added later keeps whatever name it was
                        // given until the next change here.
                        foreach (var p in i.Poss)
                        {
                            p.PartInfo.FileName = value;
                        }
                    }
                }
            }
        }
        private string fileName; // 확장자
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Only a stored flag; nothing here copies FileName into ProductNumber.
        /// </summary>
        private bool productNumberSameFileName;
        public bool ProductNumberSameFileName
        {
            get { return productNumberSameFileName; }
            set { productNumberSameFileName = value; }
        }

        private string productNumber;
        public string ProductNumber
        {
            get { return productNumber; }
            set { productNumber = value; }
        }

        private string descript;
        public string Descript
        {
            get { return descript; }
            set { descript = value; }
        }

        private string season;
        public string Season
        {
            get { return season; }
            set { season = value; }
        }

        private string brand;
        public string Brand
        {
            get { return brand; }
            set { brand = value; }
        }

        private string item;
        public string Item
        {
            get { return item; }
            set { item = value; }
        }

        private string creator;
        public string Creator
        {
            get { return creator; }
            set { creator = value; }
        }

        private string designer;
        public string Designer
        {
            get { return designer; }
            set { designer = value; }
        }

        private string origDesign;
        public string OrigDesign
        {
            get { return origDesign; }
            set { origDesign = value; }
        }

        /// <summary>
        /// Nothing here sets this value, so a new design holds default(DateTime) until a caller
        /// assigns it.
        /// </summary>
        private DateTime createDate;
        public DateTime CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        private DateTime modifyDate;
        public DateTime ModifyDate
        {
            get { return modifyDate; }
            set { modifyDate = value; }
        }

        private MyuPartInfo commonPartInfoField;
        /// <summary>
        /// The OriginalFileName setter reads this property. Assign it before OriginalFileName if
        /// its FileName should follow, because setting it afterwards does not sync the name.
        /// </summary>
        public MyuPartInfo commonPartInfo
        {
            get { return commonPartInfoField; }
            set { commonPartInfoField = value; }
        }

        private string comment;
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        private ObservableCollection<MyuFabric> fabrics;
        /// <summary>
        /// Tells designer serializers to write the collection's items rather than replace the
        /// property, which has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<MyuFabric> Fabrics
        {
            get
            {
                if (fabrics == null)
                {
                    fabrics = new ObservableCollection<MyuFabric>();
                }
                return fabrics;
            }
        }

        private MyuDigitizeFit digitizeFit;
        public MyuDigitizeFit DigitizeFit
        {
            get { return digitizeFit; }
            // Compares references, so the notification fires only when a different instance is
            // assigned.
            set { if (digitizeFit != value) { digitizeFit = value; base.RaisePropertyChanged("DigitizeFit"); } }
        }

        private MyuSize size;
        public MyuSize Size
        {
            get { return size; }
            set { if (size != value) { size = value; base.RaisePropertyChanged("Size"); } }
        }

        private MyuViews views;
        public MyuViews Views
        {
            // Unlike DigitizeFit and Size, Views is created on first read and its setter raises no
            // notification. Assigning null only makes the next read create a fresh MyuViews.
            get
            {
                if (views == null)
                {
                    views = new MyuViews();
                }
                return views;
            }
            set
            {
                if (views != value)
                {
                    views = value;
                }
            }
        }

        private ObservableCollection<MyuPart> parts;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<MyuPart> Parts
        {
            // Getter-only and created on demand. The OriginalFileName setter iterates this
            // collection, which also forces its creation.
            get
            {
                if (parts == null)
                {
                    parts = new ObservableCollection<MyuPart>();
                }
                return parts;
            }
        }

        ObservableCollection<MyuGrRegion> grRegions;
        /// <summary>
        /// Created on demand like Fabrics and Parts, but it carries no serialization attribute.
        /// </summary>
        public ObservableCollection<MyuGrRegion> GrRegions
        {
            get
            {
                if (grRegions == null)
                {
                    grRegions = new ObservableCollection<MyuGrRegion>();
                }
                return grRegions;
            }
        }
    }
}
