using System;
using System.Windows;

namespace Seldevik
{
    /// <summary>
    /// 단위환산 어셈블리.
    /// </summary>
    public static class UnitConvert
    {
        #region 상수

        // DIP > MM
        private const double DIP_TO_MM = 0.26458333333333334;
        // MM > DIP
        private const double MM_TO_DIP = 3.7795275590551185;
        // DIP > INCH
        private const double DIP_TO_INCH = 0.010416666666666666;
        // INCH > DIP
        private const double INCH_TO_DIP = 96.0;
        // MM > INCH
        private const double MM_TO_INCH = 0.03937007874015748;
        // INCH > MM
        private const double INCH_TO_MM = 25.4;

        #endregion
        #region DIP 변환

        /// <summary>
        /// DIP to MM.
        /// </summary>
        /// <param name="dip">DIP.</param>
        /// <returns>MM.</returns>
        public static double DIPToMM(double dip)
        {
            // One DIP is 1/96 inch, which is 25.4/96 mm. For example, 96 DIP gives 25.4 mm.
            return dip * DIP_TO_MM;
        }

        /// <summary>
        /// DIP to MM.
        /// </summary>
        /// <param name="pt">DIP.</param>
        /// <returns>MM.</returns>
        public static System.Windows.Point DIPToMM(System.Windows.Point pt)
        {
            return new System.Windows.Point(DIPToMM(pt.X), DIPToMM(pt.Y));
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>DIP.</returns>
        public static double MMToDIP(double mm)
        {
            // 96/25.4 DIP per mm, so 10 mm gives about 37.8 DIP.
            return mm * MM_TO_DIP;
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="mm">MM Array.</param>
        /// <returns>DIP.</returns>
        public static double[] MMToDIP(double[] mm)
        {
            // A null array throws. An empty array returns an empty array.
            double[] arrDIP = new double[mm.Length];
            for (int i = 0; i < mm.Length; i++)
            {
                arrDIP[i] = MMToDIP(mm[i]);
            }
            return arrDIP;
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Rect MMToDIP(System.Windows.Rect mm)
        {
            // Position and size are scaled alike. A Rect has no negative width, so no sign
            // handling is needed.
            return new System.Windows.Rect(MMToDIP(mm.X), MMToDIP(mm.Y), MMToDIP(mm.Width), MMToDIP(mm.Height));
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Point MMToDIP(System.Windows.Point mm)
        {
            return new System.Windows.Point(MMToDIP(mm.X), MMToDIP(mm.Y));
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="v">MM.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Vector MMToDIP(System.Windows.Vector v)
        {
            return v * MM_TO_DIP;
        }

        /// <summary>
        /// IN to DIP.
        /// </summary>
        /// <param name="v">IN.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Vector InchToDIP(System.Windows.Vector v)
        {
            return v * INCH_TO_DIP;
        }

        /// <summary>
        /// DIP to MM.
        /// </summary>
        /// <param name="v">DIP.</param>
        /// <returns>MM.</returns>
        public static System.Windows.Vector DIPToMM(System.Windows.Vector v)
        {
            return v * DIP_TO_MM;
        }

        /// <summary>
        /// DIP to IN.
        /// </summary>
        /// <param name="v">DIP.</param>
        /// <returns>IN.</returns>
        public static System.Windows.Vector DIPToInch(System.Windows.Vector v)
        {
            return v * DIP_TO_INCH;
        }

        /// <summary>
        /// IN to DIP.
        /// </summary>
        /// <param name="mm">IN.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Point InchToDIP(System.Windows.Point mm)
        {
            return new System.Windows.Point(InchToDIP(mm.X), InchToDIP(mm.Y));
        }

        /// <summary>
        /// DIP to MM.
        /// </summary>
        /// <param name="mm">DIP.</param>
        /// <returns>MM.</returns>
        public static System.Windows.Size DIPToMM(System.Windows.Size mm)
        {
            return new System.Windows.Size(DIPToMM(mm.Width), DIPToMM(mm.Height));
        }

        /// <summary>
        /// MM to DIP.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>DIP.</returns>
        public static System.Windows.Size MMToDIP(System.Windows.Size mm)
        {
            return new System.Windows.Size(MMToDIP(mm.Width), MMToDIP(mm.Height));
        }

        /// <summary>
        /// CM to DIP.
        /// </summary>
        /// <param name="cm">CM.</param>
        /// <returns>DIP.</returns>
        public static double CmToDIP(double cm)
        {
            // Centimetres are turned into millimetres first, so 1 cm gives about 37.8 DIP.
            return MMToDIP(cm * 10);
        }

        /// <summary>
        /// CM to DIP.
        /// </summary>
        /// <param name="cm">CM.</param>
        /// <returns>DIP.</returns>
        public static double[] CMToDIP(double[] cm)
        {
            var arrDIP = new double[cm.Length];
            for (int i = 0; i < cm.Length; i++)
            {
                // The factor of 10 turns cm into mm, matching CmToDIP.
                arrDIP[i] = MMToDIP(cm[i] * 10);
            }
            return arrDIP;
        }

        /// <summary>
        /// DIP to IN.
        /// </summary>
        /// <param name="pixel">DIP.</param>
        /// <returns>IN.</returns>
        public static double DIPToInch(double pixel)
        {
            return pixel / INCH_TO_DIP;
        }

        /// <summary>
        /// 인치를 DIP로.
        /// </summary>
        /// <param name="inch">IN.</param>
        /// <returns>DIP.</returns>
        public static double InchToDIP(double inch)
        {
            return inch * INCH_TO_DIP;
        }

        /// <summary>
        /// MM를 인치로.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>IN.</returns>
        public static double MMToInch(double mm)
        {
            return mm * MM_TO_INCH;
        }

        /// <summary>
        /// INCH를 MM로.
        /// </summary>
        /// <param name="inch">IN.</param>
        /// <returns>MM.</returns>
        public static double InchToMM(double inch)
        {
            return inch * INCH_TO_MM;
        }

        /// <summary>
        /// MM를 픽셀로.
        /// </summary>
        /// <param name="mm">MM.</param>
        /// <returns>PX.</returns>
        public static double MMToPX(double mm)
        {
            return (mm / INCH_TO_MM) * INCH_TO_DIP;
        }

        /// <summary>
        /// 변환.
        /// </summary>
        public static double ToDIP(double value, LengthUnits unit)
        {
            // Any unit not listed is treated as DIP and returned unchanged.
            switch (unit)
            {
                case LengthUnits.MM:
                    return MMToDIP(value);
                case LengthUnits.CM:
                    // Same path as CmToDIP: value*10 mm.
                    return MMToDIP(value * 10);
                case LengthUnits.Inch:
                    return InchToDIP(value);
                case LengthUnits.DIP:
                default:
                    return value;
            }
        }

        /// <summary>
        /// 변환.
        /// </summary>
        public static double ToLogical(double pixel, LengthUnits logicalUnit)
        {
            // This is the inverse of ToDIP for the same unit. Unlisted units pass the DIP value
            // through.
            switch (logicalUnit)
            {
                case LengthUnits.CM:
                    // DIP to mm, then divided by 10 for cm. For example, 378 DIP gives about 100
                    // mm, which is 10 cm.
                    return DIPToMM(pixel) / 10;
                case LengthUnits.Inch:
                    return DIPToInch(pixel);
                case LengthUnits.MM:
                    return DIPToMM(pixel);
                case LengthUnits.DIP:
                default:
                    return pixel;
            }
        }
        #endregion // DIP 변환
    }
}
