/*
 * Holds a fixed table of countries and territories. Each entry pairs a display name with its
 * two-letter code, three-letter code, numeric code and international dial prefixes, written as
 * strings like "+44". GetCodes builds the whole table as new objects on every call. FromAlpha2 and
 * FromAlpha3 each call it and walk the result from the top, taking the first exact, case-sensitive
 * match, or null when nothing matches. Nothing is cached or shared between calls, so every lookup
 * allocates the full list again and returns an instance no other caller holds. Values are set once
 * in the constructor and are read-only from outside afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace Seldevik.Globalization
{
    /// <summary>
    /// Each instance is a plain record of one country's codes. The constructor stores whatever it
    /// is given without checking format or length. The two-letter and three-letter shapes seen in
    /// the table hold only because the entries below are written that way.
    /// </summary>
    public class CountryCallingCode
    {
        /// <summary>
        /// Backing field for Name, written only through the private setter, which the constructor
        /// calls once.
        /// </summary>
        private string _name;
        /// <summary>
        /// Two-letter code that FromAlpha2 matches against with ==, so its exact casing decides
        /// whether a search finds it.
        /// </summary>
        private string _alpha2;
        /// <summary>
        /// Three-letter code that FromAlpha3 matches against with ==, so, as with the two-letter
        /// code, casing must match exactly.
        /// </summary>
        private string _alpha3;
        /// <summary>
        /// Stored as an int, so leading zeros are not kept: Afghanistan's entry holds 4, not "004".
        /// A three-digit display has to pad it back; for example 4.ToString("D3") gives "004".
        /// </summary>
        private int _numericCode;
        /// <summary>
        /// Holds the array reference passed to the constructor, not a copy. It is null when the
        /// optional argument is left out, and an empty array for table entries that pass new
        /// string[0].
        /// </summary>
        private string[] _dialCodes;

        /// <summary>
        /// Assigns each argument through its private setter in turn; no step depends on another, so
        /// the order is free. dialCodes defaults to null, but every entry in GetCodes passes an
        /// array. Only instances built elsewhere without that argument end up with a null
        /// DialCodes.
        /// </summary>
        public CountryCallingCode(string name, string alpha2, string alpha3, int numericCode, string[] dialCodes = null)
        {
            // Going through the setters rather than the fields keeps a single write path per
            // property.
            Name = name;
            Alpha2 = alpha2;
            Alpha3 = alpha3;
            NumericCode = numericCode;
            // The array is kept as passed, so a caller that later changes elements of the array it
            // handed in also changes what DialCodes returns.
            DialCodes = dialCodes;
        }

        /// <summary>
        /// Display name as written in the table. FromAlpha2 and FromAlpha3 never look at it, so it
        /// only labels the entry. Table spellings such as "Viet Nam" or "Korea, Republic of" come
        /// back unchanged.
        /// </summary>
        public string Name
        {
            // Returns the stored text, e.g. "United States" for the entry with code "US". It is
            // null only for an instance built with a null name.
            get
            {
                return _name;
            }
            // Private, so outside code cannot rename an instance; within the shown code only the
            // constructor writes it.
            private set
            {
                _name = value;
            }
        }

        /// <summary>
        /// U.S.: US
        /// </summary>
        public string Alpha2 
        {
            // Returns the value unchanged with no upper-casing. This is why FromAlpha2 needs input
            // in the same case as the table, where every code is written in capitals.
            get
            {
                return _alpha2;
            }
            // Private, so the two-letter code is fixed once constructed from outside the class.
            // Table entries are rebuilt on each GetCodes call, so nothing can alter them between
            // lookups.
            private set
            {
                _alpha2 = value;
            }
        }

        /// <summary>
        /// U.S.: USA
        /// </summary>
        public string Alpha3 
        {
            // Returns the value unchanged; FromAlpha3 compares against exactly this text, so "deu"
            // does not match the "DEU" entry.
            get
            {
                return _alpha3;
            }
            // Private like the other setters; set only by the constructor, so a looked-up instance
            // keeps the code it was found by.
            private set
            {
                _alpha3 = value;
            }
        }

        /// <summary>
        /// U.S.: 840
        /// </summary>
        public int NumericCode 
        {
            // Gives back the int as stored. Codes below 100, such as Albania's 8 or Algeria's 12,
            // come out as one or two digits rather than three.
            get
            {
                return _numericCode;
            }
            // Private like the others. No member here searches by this value, so finding a country
            // by number means scanning GetCodes and comparing NumericCode directly.
            private set
            {
                _numericCode = value;
            }
        }

        /// <summary>
        /// Dial prefixes carry a leading plus and no spaces, and some join a country code to an
        /// area code, such as "+1684" for American Samoa or "+441481" for Guernsey. An entry may
        /// list several, as the Dominican Republic does with three, or none, as Bouvet Island does.
        /// Prefixes are not unique across entries: "+1" appears for Canada and United States, "+61"
        /// for Australia, Christmas Island and Cocos (Keeling) Islands. "+1340" appears for both
        /// United States and "Virgin Islands, U.S.", so a dial code cannot be turned back into one
        /// country without a further rule.
        /// </summary>
        public string[] DialCodes 
        {
            // Returns the stored array itself, so changing its elements changes this instance.
            // Because GetCodes builds fresh instances each call, such a change never reaches later
            // lookups or other callers.
            get
            {
                return _dialCodes;
            }
            // Accepts null as well as an empty array. Code reading DialCodes on instances made
            // outside GetCodes should therefore handle both, while table entries only ever hold an
            // array.
            private set
            {
                _dialCodes = value;
            }
        }

        /// <summary>
        /// Builds a new array of new instances on every call and returns it as a sequence. Each
        /// caller gets its own objects, so changing one does not affect another call's result, but
        /// the full list is rebuilt every time. Enumeration order is the order written below. That
        /// order also decides which entry FirstOrDefault returns if two entries ever matched the
        /// same search.
        /// </summary>
        public static IEnumerable<CountryCallingCode> GetCodes()
        {
            // Each entry passes name, two-letter code, three-letter code, numeric code and dial
            // prefixes in that order, matching the constructor's parameters. new string[0] marks
            // an entry with no dial prefix, as for Mayotte and Western Sahara. DialCodes is then
            // empty rather than null, so it can be looped over without a null check.
            return new CountryCallingCode[]
            {
                new CountryCallingCode("Afghanistan","AF", "AFG", 4, new string[] { "+93" }),
                new CountryCallingCode("Aland Islands", "AX", "ALA", 248, new string[] { "+358" }),
                new CountryCallingCode("Albania", "AL", "ALB", 8, new string[] { "+355" }),
                new CountryCallingCode("Algeria", "DZ", "DZA", 12, new string[] { "+213" }),
                new CountryCallingCode("American Samoa", "AS", "ASM", 16, new string[] { "+1684" }),
                new CountryCallingCode("Andorra", "AD", "AND", 20, new string[] { "+376" }),
                new CountryCallingCode("Angola", "AO", "AGO", 24, new string[] { "+244" }),
                new CountryCallingCode("Anguilla", "AI", "AIA", 660, new string[] { "+1264" }),
                new CountryCallingCode("Antarctica", "AQ", "ATA", 10, new string[] { "+672" }),
                new CountryCallingCode("Antigua and Barbuda", "AG", "ATG", 28, new string[] { "+1268" }),
                new CountryCallingCode("Argentina", "AR", "ARG", 32, new string[] { "+54" }),
                new CountryCallingCode("Armenia", "AM", "ARM", 51, new string[] { "+374" }),
                new CountryCallingCode("Aruba", "AW", "ABW", 533, new string[] { "+297" }),
                new CountryCallingCode("Australia", "AU", "AUS", 36, new string[] { "+61" }),
                new CountryCallingCode("Austria", "AT", "AUT", 40, new string[] { "+43" }),
                new CountryCallingCode("Azerbaijan", "AZ", "AZE", 31, new string[] { "+994" }),
                new CountryCallingCode("Bahamas", "BS", "BHS", 44, new string[] { "+1242" }),
                new CountryCallingCode("Bahrain", "BH", "BHR", 48, new string[] { "+973" }),
                new CountryCallingCode("Bangladesh", "BD", "BGD", 50, new string[] { "+880" }),
                new CountryCallingCode("Barbados", "BB", "BRB", 52, new string[] { "+1246" }),
                new CountryCallingCode("Belarus", "BY", "BLR", 112, new string[] { "+375" }),
                new CountryCallingCode("Belgium", "BE", "BEL", 56, new string[] { "+32" }),
                new CountryCallingCode("Belize", "BZ", "BLZ", 84, new string[] { "+501" }),
                new CountryCallingCode("Benin", "BJ", "BEN", 204, new string[] { "+229" }),
                new CountryCallingCode("Bermuda", "BM", "BMU", 60, new string[] { "+1441" }),
                new CountryCallingCode("Bhutan", "BT", "BTN", 64, new string[] { "+975" }),
                new CountryCallingCode("Bolivia", "BO", "BOL", 68, new string[] { "+591" }),
                new CountryCallingCode("Bosnia and Herzegovina", "BA", "BIH", 70, new string[] { "+387" }),
                new CountryCallingCode("Botswana", "BW", "BWA", 72, new string[] { "+267" }),
                new CountryCallingCode("Bouvet Island", "BV", "BVT", 74, new string[0]),
                new CountryCallingCode("Brazil", "BR", "BRA", 76, new string[] { "+55" }),
                new CountryCallingCode("British Indian Ocean Territory", "IO", "IOT", 86, new string[] { "+246" }),
                new CountryCallingCode("Brunei Darussalam", "BN", "BRN", 96, new string[] { "+673" }),
                new CountryCallingCode("Bulgaria", "BG", "BGR", 100, new string[] { "+359" }),
                new CountryCallingCode("Burkina Faso", "BF", "BFA", 854, new string[] { "+226" }),
                new CountryCallingCode("Burundi", "BI", "BDI", 108, new string[] { "+257" }),
                new CountryCallingCode("Cambodia", "KH", "KHM", 116, new string[] { "+855" }),
                new CountryCallingCode("Cameroon", "CM", "CMR", 120, new string[] { "+237" }),
                new CountryCallingCode("Canada", "CA", "CAN", 124, new string[] { "+1" }),
                new CountryCallingCode("Cape Verde", "CV", "CPV", 132, new string[] { "+238" }),
                new CountryCallingCode("Cayman Islands", "KY", "CYM", 136, new string[] { "+1345" }),
                new CountryCallingCode("Central African Republic", "CF", "CAF", 140, new string[] { "+236" }),
                new CountryCallingCode("Chad", "TD", "TCD", 148, new string[] { "+235" }),
                new CountryCallingCode("Chile", "CL", "CHL", 152, new string[] { "+56" }),
                new CountryCallingCode("China", "CN", "CHN", 156, new string[] { "+86" }),
                new CountryCallingCode("Christmas Island", "CX", "CXR", 162, new string[] { "+61" }),
                new CountryCallingCode("Cocos (Keeling) Islands", "CC", "CCK", 166, new string[] { "+61" }),
                new CountryCallingCode("Colombia", "CO", "COL", 170, new string[] { "+57" }),
                new CountryCallingCode("Comoros", "KM", "COM", 174, new string[] { "+269" }),
                new CountryCallingCode("Congo", "CG", "COG", 178, new string[] { "+242" }),
                new CountryCallingCode("Congo, Democratic Republic of", "CD", "COD", 180, new string[] { "+243" }),
                new CountryCallingCode("Cook Islands", "CK", "COK", 184, new string[] { "+682" }),
                new CountryCallingCode("Costa Rica", "CR", "CRI", 188, new string[] { "+506" }),
                new CountryCallingCode("Cote D'Ivoire", "CI", "CIV", 384, new string[0]),
                new CountryCallingCode("Croatia", "HR", "HRV", 191, new string[] { "+385" }),
                new CountryCallingCode("Cuba", "CU", "CUB", 192, new string[] { "+53" }),
                new CountryCallingCode("Cyprus", "CY", "CYP", 196, new string[] { "+357" }),
                new CountryCallingCode("Czech Republic", "CZ", "CZE", 203, new string[] { "+420" }),
                new CountryCallingCode("Denmark", "DK", "DNK", 208, new string[] { "+45" }),
                new CountryCallingCode("Djibouti", "DJ", "DJI", 262, new string[] { "+253" }),
                new CountryCallingCode("Dominica", "DM", "DMA", 212, new string[] { "+1767" }),
                new CountryCallingCode("Dominican Republic", "DO", "DOM", 214, new string[] { "+1809", "+1829", "+1849" }),
                new CountryCallingCode("Ecuador", "EC", "ECU", 218, new string[] { "+593" }),
                new CountryCallingCode("Egypt", "EG", "EGY", 818, new string[] { "+20" }),
                new CountryCallingCode("El Salvador", "SV", "SLV", 222, new string[] { "+503" }),
                new CountryCallingCode("Equatorial Guinea", "GQ", "GNQ", 226, new string[] { "+240" }),
                new CountryCallingCode("Eritrea", "ER", "ERI", 232, new string[] { "+291" }),
                new CountryCallingCode("Estonia", "EE", "EST", 233, new string[] { "+372" }),
                new CountryCallingCode("Ethiopia", "ET", "ETH", 231, new string[] { "+251" }),
                new CountryCallingCode("Falkland Islands (Malvinas)", "FK", "FLK", 238, new string[] { "+500" }),
                new CountryCallingCode("Faroe Islands", "FO", "FRO", 234, new string[] { "+298" }),
                new CountryCallingCode("Fiji", "FJ", "FJI", 242, new string[] { "+679" }),
                new CountryCallingCode("Finland", "FI", "FIN", 246, new string[] { "+358" }),
                new CountryCallingCode("France", "FR", "FRA", 250, new string[] { "+33" }),
                new CountryCallingCode("French Guiana", "GF", "GUF", 254, new string[] { "+594" }),
                new CountryCallingCode("French Polynesia", "PF", "PYF", 258, new string[] { "+689" }),
                new CountryCallingCode("French Southern Territories", "TF", "ATF", 260, new string[0]),
                new CountryCallingCode("Gabon", "GA", "GAB", 266, new string[] { "+241" }),
                new CountryCallingCode("Gambia", "GM", "GMB", 270, new string[] { "+220" }),
                new CountryCallingCode("Georgia", "GE", "GEO", 268, new string[] { "+995" }),
                new CountryCallingCode("Germany", "DE", "DEU", 276, new string[] { "+49" }),
                new CountryCallingCode("Ghana", "GH", "GHA", 288, new string[] { "+233" }),
                new CountryCallingCode("Gibraltar", "GI", "GIB", 292, new string[] { "+350" }),
                new CountryCallingCode("Greece", "GR", "GRC", 300, new string[] { "+30" }),
                new CountryCallingCode("Greenland", "GL", "GRL", 304, new string[] { "+299" }),
                new CountryCallingCode("Grenada", "GD", "GRD", 308, new string[] { "+1473" }),
                new CountryCallingCode("Guadeloupe", "GP", "GLP", 312, new string[] { "+590" }),
                new CountryCallingCode("Guam", "GU", "GUM", 316, new string[] { "+1671" }),
                new CountryCallingCode("Guatemala", "GT", "GTM", 320, new string[] { "+502" }),
                new CountryCallingCode("Guernsey", "GG", "GGY", 831, new string[] { "+441481" }),
                new CountryCallingCode("Guinea", "GN", "GIN", 324, new string[] { "+224" }),
                new CountryCallingCode("Guinea-Bissau", "GW", "GNB", 624, new string[] { "+245" }),
                new CountryCallingCode("Guyana", "GY", "GUY", 328, new string[] { "+592" }),
                new CountryCallingCode("Haiti", "HT", "HTI", 332, new string[] { "+509" }),
                new CountryCallingCode("Heard Island and Mcdonald Islands", "HM", "HMD", 334, new string[0]),
                new CountryCallingCode("Holy See (Vatican City State)", "VA", "VAT", 336, new string[] { "+39" }),
                new CountryCallingCode("Honduras", "HN", "HND", 340, new string[] { "+504" }),
                new CountryCallingCode("Hong Kong", "HK", "HKG", 344, new string[] { "+852" }),
                new CountryCallingCode("Hungary", "HU", "HUN", 348, new string[] { "+36" }),
                new CountryCallingCode("Iceland", "IS", "ISL", 352, new string[] { "+354" }),
                new CountryCallingCode("India", "IN", "IND", 356, new string[] { "+91" }),
                new CountryCallingCode("Indonesia", "ID", "IDN", 360, new string[] { "+62" }),
                new CountryCallingCode("Iran, Islamic Republic Of", "IR", "IRN", 364, new string[] { "+98" }),
                new CountryCallingCode("Iraq", "IQ", "IRQ", 368, new string[] { "+964" }),
                new CountryCallingCode("Ireland", "IE", "IRL", 372, new string[] { "+353" }),
                new CountryCallingCode("Isle of Man", "IM", "IMN", 833, new string[] { "+441624" }),
                new CountryCallingCode("Israel", "IL", "ISR", 376, new string[] { "+972" }),
                new CountryCallingCode("Italy", "IT", "ITA", 380, new string[] { "+39" }),
                new CountryCallingCode("Jamaica", "JM", "JAM", 388, new string[] { "+1876" }),
                new CountryCallingCode("Japan", "JP", "JPN", 392, new string[] { "+81" }),
                new CountryCallingCode("Jersey", "JE", "JEY", 832, new string[] { "+441534" }),
                new CountryCallingCode("Jordan", "JO", "JOR", 400, new string[] { "+962" }),
                new CountryCallingCode("Kazakhstan", "KZ", "KAZ", 398, new string[] { "+76", "+77" }),
                new CountryCallingCode("Kenya", "KE", "KEN", 404, new string[] { "+254" }),
                new CountryCallingCode("Kiribati", "KI", "KIR", 296, new string[] { "+686" }),
                new CountryCallingCode("Korea, Democratic People's Republic of", "KP", "PRK", 408, new string[] { "+850" }),
                new CountryCallingCode("Korea, Republic of", "KR", "KOR", 410, new string[] { "+82" }),
                new CountryCallingCode("Kuwait", "KW", "KWT", 414, new string[] { "+965" }),
                new CountryCallingCode("Kyrgyzstan", "KG", "KGZ", 417, new string[] { "+996" }),
                new CountryCallingCode("Lao People's Democratic Republic", "LA", "LAO", 418, new string[] { "+856" }),
                new CountryCallingCode("Latvia", "LV", "LVA", 428, new string[] { "+371" }),
                new CountryCallingCode("Lebanon", "LB", "LBN", 422, new string[] { "+961" }),
                new CountryCallingCode("Lesotho", "LS", "LSO", 426, new string[] { "+266" }),
                new CountryCallingCode("Liberia", "LR", "LBR", 430, new string[] { "+231" }),
                new CountryCallingCode("Libyan Arab Jamahiriya", "LY", "LBY", 434, new string[] { "+218" }),
                new CountryCallingCode("Liechtenstein", "LI", "LIE", 438, new string[] { "+423" }),
                new CountryCallingCode("Lithuania", "LT", "LTU", 440, new string[] { "+370" }),
                new CountryCallingCode("Luxembourg", "LU", "LUX", 442, new string[] { "+352" }),
                new CountryCallingCode("Macao", "MO", "MAC", 446, new string[] { "+853" }),
                new CountryCallingCode("Macedonia, the Former Yugoslav Republic of", "MK", "MKD", 807, new string[] { "+389" }),
                new CountryCallingCode("Madagascar", "MG", "MDG", 450, new string[] { "+261" }),
                new CountryCallingCode("Malawi", "MW", "MWI", 454, new string[] { "+265" }),
                new CountryCallingCode("Malaysia", "MY", "MYS", 458, new string[] { "+60" }),
                new CountryCallingCode("Maldives", "MV", "MDV", 462, new string[] { "+960" }),
                new CountryCallingCode("Mali", "ML", "MLI", 466, new string[] { "+223" }),
                new CountryCallingCode("Malta", "MT", "MLT", 470, new string[] { "+356" }),
                new CountryCallingCode("Marshall Islands", "MH", "MHL", 584, new string[] { "+692" }),
                new CountryCallingCode("Martinique", "MQ", "MTQ", 474, new string[] { "+596" }),
                new CountryCallingCode("Mauritania", "MR", "MRT", 478, new string[] { "+222" }),
                new CountryCallingCode("Mauritius", "MU", "MUS", 480, new string[] { "+230" }),
                new CountryCallingCode("Mayotte", "YT", "MYT", 175, new string[0]),
                new CountryCallingCode("Mexico", "MX", "MEX", 484, new string[] { "+52" }),
                new CountryCallingCode("Micronesia, Federated States of", "FM", "FSM", 583, new string[] { "+691" }),
                new CountryCallingCode("Moldova, Republic of", "MD", "MDA", 498, new string[] { "+373" }),
                new CountryCallingCode("Monaco", "MC", "MCO", 492, new string[] { "+377" }),
                new CountryCallingCode("Mongolia", "MN", "MNG", 496, new string[] { "+976" }),
                new CountryCallingCode("Montenegro", "ME", "MNE", 499, new string[] { "+382" }),
                new CountryCallingCode("Montserrat", "MS", "MSR", 500, new string[] { "+1664" }),
                new CountryCallingCode("Morocco", "MA", "MAR", 504, new string[] { "+212" }),
                new CountryCallingCode("Mozambique", "MZ", "MOZ", 508, new string[] { "+258" }),
                new CountryCallingCode("Myanmar", "MM", "MMR", 104, new string[] { "+95" }),
                new CountryCallingCode("Namibia", "NA", "NAM", 516, new string[] { "+264" }),
                new CountryCallingCode("Nauru", "NR", "NRU", 520, new string[] { "+674" }),
                new CountryCallingCode("Nepal", "NP", "NPL", 524, new string[] { "+977" }),
                new CountryCallingCode("Netherlands", "NL", "NLD", 528, new string[] { "+31" }),
                new CountryCallingCode("Netherlands Antilles", "AN", "ANT", 530, new string[0]),
                new CountryCallingCode("New Caledonia", "NC", "NCL", 540, new string[] { "+687" }),
                new CountryCallingCode("New Zealand", "NZ", "NZL", 554, new string[] { "+64" }),
                new CountryCallingCode("Nicaragua", "NI", "NIC", 558, new string[] { "+505" }),
                new CountryCallingCode("Niger", "NE", "NER", 562, new string[] { "+227" }),
                new CountryCallingCode("Nigeria", "NG", "NGA", 566, new string[] { "+234" }),
                new CountryCallingCode("Niue", "NU", "NIU", 570, new string[] { "+683" }),
                new CountryCallingCode("Norfolk Island", "NF", "NFK", 574, new string[] { "+672" }),
                new CountryCallingCode("Northern Mariana Islands", "MP", "MNP", 580, new string[] { "+1670" }),
                new CountryCallingCode("Norway", "NO", "NOR", 578, new string[] { "+47" }),
                new CountryCallingCode("Oman", "OM", "OMN", 512, new string[] { "+968" }),
                new CountryCallingCode("Pakistan", "PK", "PAK", 586, new string[] { "+92" }),
                new CountryCallingCode("Palau", "PW", "PLW", 585, new string[] { "+680" }),
                new CountryCallingCode("Palestinian Territory, Occupied", "PS", "PSE", 275, new string[0]),
                new CountryCallingCode("Panama", "PA", "PAN", 591, new string[] { "+507" }),
                new CountryCallingCode("Papua New Guinea", "PG", "PNG", 598, new string[] { "+675" }),
                new CountryCallingCode("Paraguay", "PY", "PRY", 600, new string[] { "+595" }),
                new CountryCallingCode("Peru", "PE", "PER", 604, new string[] { "+51" }),
                new CountryCallingCode("Philippines", "PH", "PHL", 608, new string[] { "+63" }),
                new CountryCallingCode("Pitcairn", "PN", "PCN", 612, new string[] { "+64" }),
                new CountryCallingCode("Poland", "PL", "POL", 616, new string[] { "+48" }),
                new CountryCallingCode("Portugal", "PT", "PRT", 620, new string[] { "+351" }),
                new CountryCallingCode("Puerto Rico", "PR", "PRI", 630, new string[] { "+1787", "+1939" }),
                new CountryCallingCode("Qatar", "QA", "QAT", 634, new string[] { "+974" }),
                new CountryCallingCode("Reunion", "RE", "REU", 638, new string[] { "+262" }),
                new CountryCallingCode("Romania", "RO", "ROU", 642, new string[] { "+40" }),
                new CountryCallingCode("Russian Federation", "RU", "RUS", 643, new string[] { "+7" }),
                new CountryCallingCode("Rwanda", "RW", "RWA", 646, new string[] { "+250" }),
                new CountryCallingCode("Saint Helena", "SH", "SHN", 654, new string[] { "+290" }),
                new CountryCallingCode("Saint Kitts and Nevis", "KN", "KNA", 659, new string[] { "+1869" }),
                new CountryCallingCode("Saint Lucia", "LC", "LCA", 662, new string[] { "+1758" }),
                new CountryCallingCode("Saint Pierre and Miquelon", "PM", "SPM", 666, new string[] { "+508" }),
                new CountryCallingCode("Saint Vincent and the Grenadines", "VC", "VCT", 670, new string[] { "+1784" }),
                new CountryCallingCode("Samoa", "WS", "WSM", 882, new string[] { "+685" }),
                new CountryCallingCode("San Marino", "SM", "SMR", 674, new string[] { "+378" }),
                new CountryCallingCode("Sao Tome and Principe", "ST", "STP", 678, new string[] { "+239" }),
                new CountryCallingCode("Saudi Arabia", "SA", "SAU", 682, new string[] { "+966" }),
                new CountryCallingCode("Senegal", "SN", "SEN", 686, new string[] { "+221" }),
                new CountryCallingCode("Serbia", "RS", "SRB", 688, new string[] { "+381" }),
                new CountryCallingCode("Seychelles", "SC", "SYC", 690, new string[] { "+248" }),
                new CountryCallingCode("Sierra Leone", "SL", "SLE", 694, new string[] { "+232" }),
                new CountryCallingCode("Singapore", "SG", "SGP", 702, new string[] { "+65" }),
                new CountryCallingCode("Slovakia", "SK", "SVK", 703, new string[] { "+421" }),
                new CountryCallingCode("Slovenia", "SI", "SVN", 705, new string[] { "+386" }),
                new CountryCallingCode("Solomon Islands", "SB", "SLB", 90, new string[] { "+677" }),
                new CountryCallingCode("Somalia", "SO", "SOM", 706, new string[] { "+252" }),
                new CountryCallingCode("South Africa", "ZA", "ZAF", 710, new string[] { "+27" }),
                new CountryCallingCode("South Georgia and the South Sandwich Islands", "GS", "SGS", 239, new string[0]),
                new CountryCallingCode("Spain", "ES", "ESP", 724, new string[] { "+34" }),
                new CountryCallingCode("Sri Lanka", "LK", "LKA", 144, new string[] { "+94" }),
                new CountryCallingCode("Sudan", "SD", "SDN", 736, new string[] { "+249" }),
                new CountryCallingCode("Suriname", "SR", "SUR", 740, new string[] { "+597" }),
                new CountryCallingCode("Svalbard and Jan Mayen", "SJ", "SJM", 744, new string[] { "+47" }),
                new CountryCallingCode("Swaziland", "SZ", "SWZ", 748, new string[] { "+268" }),
                new CountryCallingCode("Sweden", "SE", "SWE", 752, new string[] { "+46" }),
                new CountryCallingCode("Switzerland", "CH", "CHE", 756, new string[] { "+41" }),
                new CountryCallingCode("Syrian Arab Republic", "SY", "SYR", 760, new string[] { "+963" }),
                new CountryCallingCode("Taiwan, Province of China", "TW", "TWN", 158, new string[] { "+886" }),
                new CountryCallingCode("Tajikistan", "TJ", "TJK", 762, new string[] { "+992" }),
                new CountryCallingCode("Tanzania, United Republic of", "TZ", "TZA", 834, new string[] { "+255" }),
                new CountryCallingCode("Thailand", "TH", "THA", 764, new string[] { "+66" }),
                new CountryCallingCode("Timor-Leste", "TL", "TLS", 626, new string[] { "+670" }),
                new CountryCallingCode("Togo", "TG", "TGO", 768, new string[] { "+228" }),
                new CountryCallingCode("Tokelau", "TK", "TKL", 772, new string[] { "+690" }),
                new CountryCallingCode("Tonga", "TO", "TON", 776, new string[] { "+676" }),
                new CountryCallingCode("Trinidad and Tobago", "TT", "TTO", 780, new string[] { "+1868" }),
                new CountryCallingCode("Tunisia", "TN", "TUN", 788, new string[] { "+216" }),
                new CountryCallingCode("Turkey", "TR", "TUR", 792, new string[] { "+90" }),
                new CountryCallingCode("Turkmenistan", "TM", "TKM", 795, new string[] { "+993" }),
                new CountryCallingCode("Turks and Caicos Islands", "TC", "TCA", 796, new string[] { "+1649" }),
                new CountryCallingCode("Tuvalu", "TV", "TUV", 798, new string[] { "+688" }),
                new CountryCallingCode("Uganda", "UG", "UGA", 800, new string[] { "+256" }),
                new CountryCallingCode("Ukraine", "UA", "UKR", 804, new string[] { "+380" }),
                new CountryCallingCode("United Arab Emirates", "AE", "ARE", 784, new string[] { "+971" }),
                new CountryCallingCode("United Kingdom Code", "GB", "GBR", 826, new string[] { "+44" }),
                new CountryCallingCode("United States", "US", "USA", 840, new string[] { "+1", "+1340" }),
                new CountryCallingCode("United States Minor Outlying Islands", "UM", "UMI", 581, new string[0]),
                new CountryCallingCode("Uruguay", "UY", "URY", 858, new string[] { "+598" }),
                new CountryCallingCode("Uzbekistan", "UZ", "UZB", 860, new string[] { "+998" }),
                new CountryCallingCode("Vanuatu", "VU", "VUT", 548, new string[] { "+678" }),
                new CountryCallingCode("Venezuela", "VE", "VEN", 862, new string[] { "+58" }),
                new CountryCallingCode("Viet Nam", "VN", "VNM", 704, new string[] { "+84" }),
                new CountryCallingCode("Virgin Islands, British", "VG", "VGB", 92, new string[] { "+1284" }),
                new CountryCallingCode("Virgin Islands, U.S.", "VI", "VIR", 850, new string[] { "+1340" }),
                new CountryCallingCode("Wallis and Futuna", "WF", "WLF", 876, new string[] { "+681" }),
                new CountryCallingCode("Western Sahara", "EH", "ESH", 732, new string[0]),
                new CountryCallingCode("Yemen", "YE", "YEM", 887, new string[] { "+967" }),
                new CountryCallingCode("Zambia", "ZM", "ZMB", 894, new string[] { "+260" }),
                new CountryCallingCode("Zimbabwe", "ZW", "ZWE", 716, new string[] { "+263" }),
            };
        }

        /// <summary>
        /// Finds the table entry whose two-letter code equals alpha2 exactly; for example "DE"
        /// gives the Germany entry. It returns null when nothing matches, which includes lower-case
        /// input such as "de", input with surrounding spaces, and a null argument, since no entry
        /// has a null code.
        /// </summary>
        public static CountryCallingCode FromAlpha2(string alpha2)
        {
            // Calls GetCodes, so each lookup builds the whole list anew and walks it from the top
            // until the first hit. Two calls with the same code return two distinct objects, and
            // the class overrides no equality, so they compare unequal by reference.
            return GetCodes().FirstOrDefault(a => a.Alpha2 == alpha2);
        }

        /// <summary>
        /// Same lookup keyed on the three-letter code: "JPN" gives the Japan entry, while "jpn" or
        /// an unknown code gives null. Callers must check for null before reading properties of the
        /// result.
        /// </summary>
        public static CountryCallingCode FromAlpha3(string alpha3)
        {
            // String == compares ordinally and case-sensitively. Like FromAlpha2, it scans a
            // freshly built list and stops at the first matching entry.
            return GetCodes().FirstOrDefault(a => a.Alpha3 == alpha3);
        }
    }
}
