/*
 * Holds a fixed table of country names paired with two-letter codes, and finds flag sprites for
 * them. The table is built once, on the first read of countries, and every later read returns that
 * same array. getCountryByCode searches the table by code, ignoring case. getFlag on a row loads
 * every sprite in the Resources folder "Country flag" and picks the one whose name equals the
 * row's ID, falling back to the sprite named US.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static holder, so once the table is built it lasts for the whole run of the app and there is no
/// instance to create.
/// </summary>
public static class CountryList {
    /// <summary>
    /// One row of the table: a display name and the code that ties the row to a flag sprite and to
    /// lookups by code. Both fields are public and writable, so a change made through a row taken
    /// from countries is seen by every later reader of the shared array.
    /// </summary>
    public class CountryInfo {
        /// <summary>
        /// Display text such as "Germany"; nothing in this file matches against it.
        /// </summary>
        public string name;
        /// <summary>
        /// Two-letter code such as "DE". getFlag matches it against sprite names and
        /// getCountryByCode matches it against its argument, both with an ordinal comparison that
        /// ignores case, so "de" and "DE" count as the same code.
        /// </summary>
        public string ID;

        /// <summary>
        /// Returns the flag sprite whose asset name equals ID, or the US flag when none does. It
        /// reloads the whole folder on every call and caches nothing, so each call repeats the
        /// load.
        /// </summary>
        public Sprite getFlag() {
            // LoadAll returns every Sprite under the Resources folder "Country flag". An empty
            // folder gives an empty array, which sends the lookup below straight to the fallback.
            var sprs = Resources.LoadAll<Sprite>("Country flag");
            // SingleOrDefault yields null when no sprite name matches and throws
            // InvalidOperationException when two or more do, so sprite names in the folder must be
            // unique ignoring case. Example: ID "fr" matches a sprite named "FR", while ID "ZZ"
            // with no such sprite gives null.
            var _spr = sprs.SingleOrDefault(s => s.name.Equals(ID, StringComparison.OrdinalIgnoreCase));
            // Null here means the folder holds no sprite for this ID.
            if (_spr != null) {
                return _spr;
            } else {
                // Single requires exactly one sprite named US, ignoring case. With none (as with
                // an empty folder) or with several, it throws InvalidOperationException instead of
                // returning null.
                return sprs.Single(s => s.name.Equals("US", StringComparison.OrdinalIgnoreCase));
            }
        }
    }

    /// <summary>
    /// Backing field for countries: null until the first read, then the one shared array.
    /// </summary>
    private static CountryInfo[] _countries;
    /// <summary>
    /// Built lazily and kept in the order written below, which is roughly alphabetical by name, so
    /// code that walks the array sees that order.
    /// </summary>
    public static CountryInfo[] countries {
        get {
            // This null check makes the array get built only once; after that, every read returns
            // the same instance.
            if (_countries == null) {
                // Every ID is written in upper case; since lookups ignore case, lower-case codes
                // still find these rows. If two rows shared an ID, getCountryByCode would return
                // the earlier one. A new row is found by code at once, but getFlag shows its own
                // flag only if a sprite with that exact name is in the folder; otherwise it shows
                // the US flag.
                _countries = new[]{
            new CountryInfo {name="Afghanistan",ID="AF"},
new CountryInfo {name="Åland Islands",ID="AX"},
new CountryInfo {name="Albania",ID="AL"},
new CountryInfo {name="Algeria",ID="DZ"},
new CountryInfo {name="American Samoa",ID="AS"},
new CountryInfo {name="Andorra",ID="AD"},
new CountryInfo {name="Angola",ID="AO"},
new CountryInfo {name="Anguilla",ID="AI"},
new CountryInfo {name="Antarctica",ID="AQ"},
new CountryInfo {name="Antigua and Barbuda",ID="AG"},
new CountryInfo {name="Argentina",ID="AR"},
new CountryInfo {name="Armenia",ID="AM"},
new CountryInfo {name="Aruba",ID="AW"},
new CountryInfo {name="Australia",ID="AU"},
new CountryInfo {name="Austria",ID="AT"},
new CountryInfo {name="Azerbaijan",ID="AZ"},
new CountryInfo {name="Bahamas",ID="BS"},
new CountryInfo {name="Bahrain",ID="BH"},
new CountryInfo {name="Bangladesh",ID="BD"},
new CountryInfo {name="Barbados",ID="BB"},
new CountryInfo {name="Belarus",ID="BY"},
new CountryInfo {name="Belgium",ID="BE"},
new CountryInfo {name="Belize",ID="BZ"},
new CountryInfo {name="Benin",ID="BJ"},
new CountryInfo {name="Bermuda",ID="BM"},
new CountryInfo {name="Bhutan",ID="BT"},
new CountryInfo {name="Bolivia",ID="BO"},
new CountryInfo {name="Bonaire, Sint Eustatius and Saba",ID="BQ"},
new CountryInfo {name="Bosnia and Herzegovina",ID="BA"},
new CountryInfo {name="Botswana",ID="BW"},
new CountryInfo {name="Bouvet Island",ID="BV"},
new CountryInfo {name="Brazil",ID="BR"},
new CountryInfo {name="British Indian Ocean Territory",ID="IO"},
new CountryInfo {name="Brunei Darussalam",ID="BN"},
new CountryInfo {name="Bulgaria",ID="BG"},
new CountryInfo {name="Burkina Faso",ID="BF"},
new CountryInfo {name="Burundi",ID="BI"},
new CountryInfo {name="Cambodia",ID="KH"},
new CountryInfo {name="Cameroon",ID="CM"},
new CountryInfo {name="Canada",ID="CA"},
new CountryInfo {name="Cape Verde",ID="CV"},
new CountryInfo {name="Cayman Islands",ID="KY"},
new CountryInfo {name="Central African Republic",ID="CF"},
new CountryInfo {name="Chad",ID="TD"},
new CountryInfo {name="Chile",ID="CL"},
new CountryInfo {name="China",ID="CN"},
new CountryInfo {name="Christmas Island",ID="CX"},
new CountryInfo {name="Cocos (Keeling) Islands",ID="CC"},
new CountryInfo {name="Colombia",ID="CO"},
new CountryInfo {name="Comoros",ID="KM"},
new CountryInfo {name="Congo, the Democratic Republic of the",ID="CD"},
new CountryInfo {name="Congo",ID="CG"},
new CountryInfo {name="Cook Islands",ID="CK"},
new CountryInfo {name="Costa Rica",ID="CR"},
new CountryInfo {name="Côte d'Ivoire",ID="CI"},
new CountryInfo {name="Croatia",ID="HR"},
new CountryInfo {name="Cuba",ID="CU"},
new CountryInfo {name="Curaçao",ID="CW"},
new CountryInfo {name="Cyprus",ID="CY"},
new CountryInfo {name="Czech Republic",ID="CZ"},
new CountryInfo {name="Denmark",ID="DK"},
new CountryInfo {name="Djibouti",ID="DJ"},
new CountryInfo {name="Dominica",ID="DM"},
new CountryInfo {name="Dominican Republic",ID="DO"},
new CountryInfo {name="Ecuador",ID="EC"},
new CountryInfo {name="Egypt",ID="EG"},
new CountryInfo {name="El Salvador",ID="SV"},
new CountryInfo {name="Equatorial Guinea",ID="GQ"},
new CountryInfo {name="Eritrea",ID="ER"},
new CountryInfo {name="Estonia",ID="EE"},
new CountryInfo {name="Ethiopia",ID="ET"},
new CountryInfo {name="Falkland Islands (Malvinas)",ID="FK"},
new CountryInfo {name="Faroe Islands",ID="FO"},
new CountryInfo {name="Fiji",ID="FJ"},
new CountryInfo {name="Finland",ID="FI"},
new CountryInfo {name="France",ID="FR"},
new CountryInfo {name="French Guiana",ID="GF"},
new CountryInfo {name="French Polynesia",ID="PF"},
new CountryInfo {name="French Southern Territories",ID="TF"},
new CountryInfo {name="Gabon",ID="GA"},
new CountryInfo {name="Gambia",ID="GM"},
new CountryInfo {name="Georgia",ID="GE"},
new CountryInfo {name="Germany",ID="DE"},
new CountryInfo {name="Ghana",ID="GH"},
new CountryInfo {name="Gibraltar",ID="GI"},
new CountryInfo {name="Greece",ID="GR"},
new CountryInfo {name="Greenland",ID="GL"},
new CountryInfo {name="Grenada",ID="GD"},
new CountryInfo {name="Guadeloupe",ID="GP"},
new CountryInfo {name="Guam",ID="GU"},
new CountryInfo {name="Guatemala",ID="GT"},
new CountryInfo {name="Guernsey",ID="GG"},
new CountryInfo {name="Guinea-Bissau",ID="GW"},
new CountryInfo {name="Guinea",ID="GN"},
new CountryInfo {name="Guyana",ID="GY"},
new CountryInfo {name="Haiti",ID="HT"},
new CountryInfo {name="Heard Island and McDonald Islands",ID="HM"},
new CountryInfo {name="Holy See (Vatican City State)",ID="VA"},
new CountryInfo {name="Honduras",ID="HN"},
new CountryInfo {name="Hong Kong",ID="HK"},
new CountryInfo {name="Hungary",ID="HU"},
new CountryInfo {name="Iceland",ID="IS"},
new CountryInfo {name="India",ID="IN"},
new CountryInfo {name="Indonesia",ID="ID"},
new CountryInfo {name="Iran, Islamic Republic of",ID="IR"},
new CountryInfo {name="Iraq",ID="IQ"},
new CountryInfo {name="Ireland",ID="IE"},
new CountryInfo {name="Isle of Man",ID="IM"},
new CountryInfo {name="Israel",ID="IL"},
new CountryInfo {name="Italy",ID="IT"},
new CountryInfo {name="Jamaica",ID="JM"},
new CountryInfo {name="Japan",ID="JP"},
new CountryInfo {name="Jersey",ID="JE"},
new CountryInfo {name="Jordan",ID="JO"},
new CountryInfo {name="Kazakhstan",ID="KZ"},
new CountryInfo {name="Kenya",ID="KE"},
new CountryInfo {name="Kiribati",ID="KI"},
new CountryInfo {name="Korea, Democratic People's Republic of",ID="KP"},
new CountryInfo {name="Korea, Republic of",ID="KR"},
new CountryInfo {name="Kuwait",ID="KW"},
new CountryInfo {name="Kyrgyzstan",ID="KG"},
new CountryInfo {name="Lao People's Democratic Republic",ID="LA"},
new CountryInfo {name="Latvia",ID="LV"},
new CountryInfo {name="Lebanon",ID="LB"},
new CountryInfo {name="Lesotho",ID="LS"},
new CountryInfo {name="Liberia",ID="LR"},
new CountryInfo {name="Libyan Arab Jamahiriya",ID="LY"},
new CountryInfo {name="Liechtenstein",ID="LI"},
new CountryInfo {name="Lithuania",ID="LT"},
new CountryInfo {name="Luxembourg",ID="LU"},
new CountryInfo {name="Macao",ID="MO"},
new CountryInfo {name="Macedonia, the Former Yugoslav Republic of",ID="MK"},
new CountryInfo {name="Madagascar",ID="MG"},
new CountryInfo {name="Malawi",ID="MW"},
new CountryInfo {name="Malaysia",ID="MY"},
new CountryInfo {name="Maldives",ID="MV"},
new CountryInfo {name="Mali",ID="ML"},
new CountryInfo {name="Malta",ID="MT"},
new CountryInfo {name="Marshall Islands",ID="MH"},
new CountryInfo {name="Martinique",ID="MQ"},
new CountryInfo {name="Mauritania",ID="MR"},
new CountryInfo {name="Mauritius",ID="MU"},
new CountryInfo {name="Mayotte",ID="YT"},
new CountryInfo {name="Mexico",ID="MX"},
new CountryInfo {name="Micronesia, Federated States of",ID="FM"},
new CountryInfo {name="Moldova, Republic of",ID="MD"},
new CountryInfo {name="Monaco",ID="MC"},
new CountryInfo {name="Mongolia",ID="MN"},
new CountryInfo {name="Montenegro",ID="ME"},
new CountryInfo {name="Montserrat",ID="MS"},
new CountryInfo {name="Morocco",ID="MA"},
new CountryInfo {name="Mozambique",ID="MZ"},
new CountryInfo {name="Myanmar",ID="MM"},
new CountryInfo {name="Namibia",ID="NA"},
new CountryInfo {name="Nauru",ID="NR"},
new CountryInfo {name="Nepal",ID="NP"},
new CountryInfo {name="Netherlands",ID="NL"},
new CountryInfo {name="New Caledonia",ID="NC"},
new CountryInfo {name="New Zealand",ID="NZ"},
new CountryInfo {name="Nicaragua",ID="NI"},
new CountryInfo {name="Nigeria",ID="NG"},
new CountryInfo {name="Niger",ID="NE"},
new CountryInfo {name="Niue",ID="NU"},
new CountryInfo {name="Norfolk Island",ID="NF"},
new CountryInfo {name="Northern Mariana Islands",ID="MP"},
new CountryInfo {name="Norway",ID="NO"},
new CountryInfo {name="Oman",ID="OM"},
new CountryInfo {name="Pakistan",ID="PK"},
new CountryInfo {name="Palau",ID="PW"},
new CountryInfo {name="Palestinian Territory, Occupied",ID="PS"},
new CountryInfo {name="Panama",ID="PA"},
new CountryInfo {name="Papua New Guinea",ID="PG"},
new CountryInfo {name="Paraguay",ID="PY"},
new CountryInfo {name="Peru",ID="PE"},
new CountryInfo {name="Philippines",ID="PH"},
new CountryInfo {name="Pitcairn",ID="PN"},
new CountryInfo {name="Poland",ID="PL"},
new CountryInfo {name="Portugal",ID="PT"},
new CountryInfo {name="Puerto Rico",ID="PR"},
new CountryInfo {name="Qatar",ID="QA"},
new CountryInfo {name="Réunion",ID="RE"},
new CountryInfo {name="Romania",ID="RO"},
new CountryInfo {name="Russian Federation",ID="RU"},
new CountryInfo {name="Rwanda",ID="RW"},
new CountryInfo {name="Saint Barthélemy",ID="BL"},
new CountryInfo {name="Saint Helena",ID="SH"},
new CountryInfo {name="Saint Kitts and Nevis",ID="KN"},
new CountryInfo {name="Saint Lucia",ID="LC"},
new CountryInfo {name="Saint Martin (French part)",ID="MF"},
new CountryInfo {name="Saint Pierre and Miquelon",ID="PM"},
new CountryInfo {name="Saint Vincent and the Grenadines",ID="VC"},
new CountryInfo {name="Samoa",ID="WS"},
new CountryInfo {name="San Marino",ID="SM"},
new CountryInfo {name="Sao Tome and Principe",ID="ST"},
new CountryInfo {name="Saudi Arabia",ID="SA"},
new CountryInfo {name="Senegal",ID="SN"},
new CountryInfo {name="Serbia",ID="RS"},
new CountryInfo {name="Seychelles",ID="SC"},
new CountryInfo {name="Sierra Leone",ID="SL"},
new CountryInfo {name="Singapore",ID="SG"},
new CountryInfo {name="Sint Maarten (Dutch part)",ID="SX"},
new CountryInfo {name="Slovakia",ID="SK"},
new CountryInfo {name="Slovenia",ID="SI"},
new CountryInfo {name="Solomon Islands",ID="SB"},
new CountryInfo {name="Somalia",ID="SO"},
new CountryInfo {name="South Africa",ID="ZA"},
new CountryInfo {name="South Georgia and the South Sandwich Islands",ID="GS"},
new CountryInfo {name="South Sudan",ID="SS"},
new CountryInfo {name="Spain",ID="ES"},
new CountryInfo {name="Sri Lanka",ID="LK"},
new CountryInfo {name="Sudan",ID="SD"},
new CountryInfo {name="Suriname",ID="SR"},
new CountryInfo {name="Svalbard and Jan Mayen",ID="SJ"},
new CountryInfo {name="Swaziland",ID="SZ"},
new CountryInfo {name="Sweden",ID="SE"},
new CountryInfo {name="Switzerland",ID="CH"},
new CountryInfo {name="Syrian Arab Republic",ID="SY"},
new CountryInfo {name="Taiwan, Province of China",ID="TW"},
new CountryInfo {name="Tajikistan",ID="TJ"},
new CountryInfo {name="Tanzania, United Republic of",ID="TZ"},
new CountryInfo {name="Thailand",ID="TH"},
new CountryInfo {name="Timor-Leste",ID="TL"},
new CountryInfo {name="Togo",ID="TG"},
new CountryInfo {name="Tokelau",ID="TK"},
new CountryInfo {name="Tonga",ID="TO"},
new CountryInfo {name="Trinidad and Tobago",ID="TT"},
new CountryInfo {name="Tunisia",ID="TN"},
new CountryInfo {name="Turkey",ID="TR"},
new CountryInfo {name="Turkmenistan",ID="TM"},
new CountryInfo {name="Turks and Caicos Islands",ID="TC"},
new CountryInfo {name="Tuvalu",ID="TV"},
new CountryInfo {name="Uganda",ID="UG"},
new CountryInfo {name="Ukraine",ID="UA"},
new CountryInfo {name="United Arab Emirates",ID="AE"},
new CountryInfo {name="United Kingdom",ID="GB"},
new CountryInfo {name="United States Minor Outlying Islands",ID="UM"},
new CountryInfo {name="United States",ID="US"},
new CountryInfo {name="Uruguay",ID="UY"},
new CountryInfo {name="Uzbekistan",ID="UZ"},
new CountryInfo {name="Vanuatu",ID="VU"},
new CountryInfo {name="Venezuela",ID="VE"},
new CountryInfo {name="Vietnam",ID="VN"},
new CountryInfo {name="Virgin Islands, British",ID="VG"},
new CountryInfo {name="Virgin Islands, U.S.",ID="VI"},
new CountryInfo {name="Wallis and Futuna",ID="WF"},
new CountryInfo {name="Western Sahara",ID="EH"},
new CountryInfo {name="Yemen",ID="YE"},
new CountryInfo {name="Zambia",ID="ZM"},
new CountryInfo {name="Zimbabwe",ID="ZW"},
};
            }
            // Returns the same array after the first call; the getter never rebuilds or copies it.
            return _countries;
        }
    }

    /// <summary>
    /// Returns null when no row matches, including when countryCode is null or empty, because
    /// string.Equals is false for those against every two-letter ID. Example: "jp" matches "JP"
    /// ignoring case and returns the Japan row; "JPN" returns null.
    /// </summary>
    public static CountryInfo getCountryByCode(string countryCode) {
        // Where runs lazily and FirstOrDefault stops at the first hit, so a lookup makes at most
        // one pass in table order, building the table first if nothing has read countries yet.
        return countries.Where(country => country.ID.Equals(countryCode, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
    }
}
