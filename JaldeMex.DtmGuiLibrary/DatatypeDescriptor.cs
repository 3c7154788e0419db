/*
 * Describes the layout of typed parameter values as a tree of descriptors: simple, enum, struct,
 * array and derived kinds share one abstract base that stores a type ID and a kind name. The
 * base's BitSize property works out a size from the concrete kind and caches it. Struct sizes come
 * from each member's own BitSize. SizeOfSimpleType supplies the bit width of each element, keyed
 * by the type names in Literal. Each subclass writes itself as one XML element into a shared
 * StringBuilder through XmlDatatypeDescription. Structs call that method on their members, and
 * every override returns the descriptor's BitSize.
 */
using System;
using System.Text;

using JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// BitSize tells the concrete kinds apart by runtime type checks, so a new subclass needs its
    /// own branch there or it reports a size of 0.
    /// </summary>
    public abstract class DatatypeDescriptor
    {
        /// <summary>
        /// Type ID given at construction; for simple descriptors it is also the type name that
        /// SizeOfSimpleType looks up and the element name written to XML.
        /// </summary>
        private string _datatypeID;

        public string datatypeID
        {
            get { return _datatypeID; }
        }

        private int memberRefBitOffset;

        public int MemberRefBitOffset
        {
            get { return memberRefBitOffset; }
            set { memberRefBitOffset = value; }
        }


        /// <summary>
        /// Set once in the constructor: simple descriptors pass their own type ID, the other kinds
        /// pass a fixed kind word such as "Enum", "Struct", "Array" or "Derived".
        /// </summary>
        private string _simpleTypeName;
        public string SimpleTypeName
        {
            get { return _simpleTypeName; }
        }

        /// <summary>
        /// Cached result of BitSize; 0 also means "not yet computed", so a descriptor whose size
        /// works out to 0 is recomputed on every read.
        /// </summary>
        private int bitSize = 0;

        /// <summary>
        /// Maps a type name to its width in bits by exact, case-sensitive match; unknown names and
        /// null match no case and yield 0. STRING and WSTRING give the width of one character,
        /// which BitSize scales by SizeMultiplier.
        /// </summary>
        public static int SizeOfSimpleType(string simpleType)
        {
            int sizeOfSimpleType = 0;

            switch (simpleType)
            {
                case Literal.INT: sizeOfSimpleType = 16; break;
                case Literal.SINT: sizeOfSimpleType = 8; break;
                case Literal.DINT: sizeOfSimpleType = 32; break;
                case Literal.LINT: sizeOfSimpleType = 64; break;
                case Literal.USINT: sizeOfSimpleType = 8; break;
                case Literal.UINT: sizeOfSimpleType = 16; break;
                case Literal.UDINT: sizeOfSimpleType = 32; break;
                case Literal.ULINT: sizeOfSimpleType = 64; break;
                case Literal.WORD: sizeOfSimpleType = 16; break;
                case Literal.DWORD: sizeOfSimpleType = 32; break;
                case Literal.LWORD: sizeOfSimpleType = 64; break;
                case Literal.REAL: sizeOfSimpleType = 32; break;
                case Literal.LREAL: sizeOfSimpleType = 64; break;
                case Literal.BYTE: sizeOfSimpleType = 8; break;
                case Literal.BOOL: sizeOfSimpleType = 1; break;
                case Literal.CHAR: sizeOfSimpleType = 8; break;
                case Literal.STRING: sizeOfSimpleType = 8; break;
                case Literal.WSTRING: sizeOfSimpleType = 16; break;
                case Literal.BITSTRING: sizeOfSimpleType = 1; break;
            }

            return sizeOfSimpleType;
        }

        public int BitSize
        {
            get
            {
                if (this.bitSize == 0) // sonst wird gecachte bitSize zurückgegeben
                {
                    // Simple: element width times SizeMultiplier, e.g. STRING with multiplier 10
                    // gives 8 * 10 = 80 bits; an unknown type ID gives 0 whatever the multiplier.
                    if (this is DatatypeDescriptorSimple)
                    {
                        DatatypeDescriptorSimple dds = (DatatypeDescriptorSimple)this;
                        this.bitSize = DatatypeDescriptor.SizeOfSimpleType(this._datatypeID);
                        this.bitSize *= dds.SizeMultiplier;
                    }
                    else if (this is DatatypeDescriptorEnum)
                    {
                        // Enum: the width of its underlying simple type, e.g. an enum over USINT
                        // is 8 bits.
                        DatatypeDescriptorEnum dde = (DatatypeDescriptorEnum)this;
                        this.bitSize = DatatypeDescriptor.SizeOfSimpleType(dde.SimpleDatatype);
                    }
                    else if (this is DatatypeDescriptorStruct)
                    {
                        // Struct: sum of member sizes, each computed and cached by the member's
                        // own BitSize, recursing through nested structs; varDeclaration must not
                        // be null or the foreach throws.
                        DatatypeDescriptorStruct ddst = (DatatypeDescriptorStruct)this;
                        foreach (DatatypeDescriptor dd in ddst.varDeclaration)
                        {
                            this.bitSize += dd.BitSize;
                        }
                    }
                    else if (this is DatatypeDescriptorArray)
                    {
                        // Array: element width times Length, e.g. BOOL from 0 to 15 gives 1 * 16 =
                        // 16 bits; ArrayDatatype must be a simple type name, since any other name
                        // sizes to 0.
                        DatatypeDescriptorArray dda = (DatatypeDescriptorArray)this;
                        this.bitSize = DatatypeDescriptor.SizeOfSimpleType(dda.ArrayDatatype);
                        this.bitSize *= dda.Length;
                    }
                }

                // A derived descriptor matches none of the branches above and reports 0.
                return this.bitSize;
            }
        }

        public DatatypeDescriptor(string datatypeID, string simpleTypeName)
        {
            this._datatypeID = datatypeID;
            this._simpleTypeName = simpleTypeName;
        }

        #region Xml methods

        /// <summary>
        /// Appends this descriptor as XML to sb, using name for the name attribute when it is not
        /// null, and returns BitSize so callers can add up sizes.
        /// </summary>
        public abstract int XmlDatatypeDescription(StringBuilder sb, string name);

        /// <summary>
        /// Gives an empty string for null, otherwise a name attribute with a leading space ready to
        /// follow an element name, e.g. "speed" gives  name="speed".
        /// </summary>
        public string NameStringForXml(string name)
        {
            string nameString;

            if (name == null)
            {
                nameString = "";
            }
            else
            {
                nameString = " name=\"" + name + "\"";
            }

            return nameString;
        }

        #endregion

    }

    public class DatatypeDescriptorSimple : DatatypeDescriptor
    {
        private int _sizeMultiplier;

        public int SizeMultiplier
        {
            get { return _sizeMultiplier; }
        }

        /// <summary>
        /// sizeMultiplier is optional decimal text: null means 1, and text that int.Parse cannot
        /// read throws, e.g. a FormatException.
        /// </summary>
        public DatatypeDescriptorSimple(string datatypeID, string sizeMultiplier)
            : base(datatypeID, datatypeID)
        {
            if (sizeMultiplier != null)
            {
                this._sizeMultiplier = int.Parse(sizeMultiplier);
            }
            else
            {
                this._sizeMultiplier = 1;
            }
        }

        #region Xml methods

        /// <summary>
        /// The fixed-width numeric types are written without bitSize; every other ID, including
        /// BOOL, CHAR, STRING, WSTRING, BITSTRING and unknown names, carries the computed bitSize,
        /// e.g. &lt;STRING name="t" bitSize="80"/&gt;.
        /// </summary>
        public override int XmlDatatypeDescription(StringBuilder sb, string name)
        {
            switch (this.datatypeID)
            {
                // built-in datatypes, therefore no bitSize needs to be transferred
                case Literal.INT:
                case Literal.SINT:
                case Literal.DINT:
                case Literal.LINT:
                case Literal.USINT:
                case Literal.UINT:
                case Literal.UDINT:
                case Literal.ULINT:
                case Literal.WORD:
                case Literal.DWORD:
                case Literal.LWORD:
                case Literal.REAL:
                case Literal.LREAL:
                case Literal.BYTE:
                    sb.Append(String.Format("<{0}{1}/>", this.datatypeID, NameStringForXml(name)));
                    break;
                default:
                    sb.Append(String.Format("<{0}{1} bitSize=\"{2}\"/>", this.datatypeID, NameStringForXml(name), this.BitSize));
                    break;
            }
            return this.BitSize;
        }

        #endregion

    }

    public class DatatypeDescriptorDerived : DatatypeDescriptor
    {
        public DatatypeDescriptorDerived(string datatypeID)
            : base(datatypeID, "Derived")
        {

        }

        #region Xml methods

        /// <summary>
        /// Writes a bare element and ignores name; the returned BitSize is 0 because BitSize has no
        /// branch for this kind.
        /// </summary>
        public override int XmlDatatypeDescription(StringBuilder sb, string name)
        {
            sb.Append("<Derived />");
            return this.BitSize;
        }

        #endregion

    }

    public class DatatypeDescriptorEnum : DatatypeDescriptor
    {
        private string _simpleDatatype;

        public string SimpleDatatype
        {
            get { return _simpleDatatype; }
        }

        private object[] _enumValues;

        public object[] enumValues
        {
            get { return _enumValues; }
        }

        private string[] _enumValueLabels;

        public string[] enumValueLabels
        {
            get { return _enumValueLabels; }
        }


        private string[] _enumValueDescriptions;

        public string[] enumValueDescriptions
        {
            get { return _enumValueDescriptions; }
        }

        private int sizeMultiplier;

        public int SizeMultiplier
        {
            get { return sizeMultiplier; }
        }

        /// <summary>
        /// The value, label and description arrays are kept by reference; size follows the same
        /// null-means-1 rule as DatatypeDescriptorSimple, and int.Parse throws on text it cannot
        /// read.
        /// </summary>
        public DatatypeDescriptorEnum(string datatypeID, object[] enumValues,
            string[] enumValueLabels, string[] enumValueDescriptions, string simpleDatatype, string size)
            : base(datatypeID, "Enum")
        {
            this._enumValues = enumValues;
            this._enumValueLabels = enumValueLabels;
            this._enumValueDescriptions = enumValueDescriptions;

            this._simpleDatatype = simpleDatatype;

            if (size != null)
            {
                this.sizeMultiplier = int.Parse(size);
            }
            else
            {
                this.sizeMultiplier = 1;
            }

        }

        #region Xml methods

        /// <summary>
        /// Writes one Value child for each entry of enumValues, taking the label at the same index,
        /// so enumValueLabels must be at least as long; descriptions are not written.
        /// </summary>
        public override int XmlDatatypeDescription(StringBuilder sb, string name)
        {
            sb.Append(String.Format("<Enum{0} simpleType=\"{1}\" bitSize=\"{2}\">", NameStringForXml(name), this.SimpleDatatype, BitSize));

            for (int i = 0; i < this._enumValues.Length; i++)
            {
                sb.Append(String.Format("<Value value=\"{0}\" label=\"{1}\" />", this._enumValues[i].ToString(), this._enumValueLabels[i]));
            }

            sb.Append("</Enum>");

            return this.BitSize;
        }

        #endregion

    }

    public class DatatypeDescriptorStruct : DatatypeDescriptor
    {
        private DatatypeDescriptor[] _varDeclaration;
        private string[] _varName;

        public DatatypeDescriptor[] varDeclaration
        {
            get { return _varDeclaration; }
        }

        public string[] varName
        {
            get { return _varName; }
        }


        /// <summary>
        /// varName and varDeclaration are parallel arrays: the name at index i belongs to the
        /// descriptor at index i.
        /// </summary>
        public DatatypeDescriptorStruct(string datatypeID, string[] varName, DatatypeDescriptor[] varDeclaration)
            : base(datatypeID, "Struct")
        {
            this._varName = varName;
            this._varDeclaration = varDeclaration;
        }

        #region Xml methods

        /// <summary>
        /// Opens the element with the total bitSize, then lets each member append itself under its
        /// own name, so nested structs produce nested elements.
        /// </summary>
        public override int XmlDatatypeDescription(StringBuilder sb, string name)
        {
            sb.Append(String.Format("<Struct{0} bitSize=\"{1}\">", NameStringForXml(name), BitSize));

            for (int i = 0; i < this._varDeclaration.Length; i++)
            {
                DatatypeDescriptor dd = this._varDeclaration[i];
                dd.XmlDatatypeDescription(sb, this._varName[i]);
            }

            sb.Append("</Struct>");

            return this.BitSize;
        }

        #endregion

    }

    public class DatatypeDescriptorArray : DatatypeDescriptor
    {
        private string _arrayDatatype;

        public string ArrayDatatype
        {
            get { return _arrayDatatype; }
        }

        private int _lowerLimit;


        private int _upperLimit;

        public int LowerLimit
        {
            get { return _lowerLimit; }
        }

        public int UpperLimit
        {
            get { return _upperLimit; }
        }

        /// <summary>
        /// Inclusive count of indices, e.g. 0..15 gives 15 - 0 + 1 = 16; an upper limit below the
        /// lower gives 0 or a negative length.
        /// </summary>
        public int Length
        {
            get { return _upperLimit - _lowerLimit + 1; }
        }

        /// <summary>
        /// The long limits are narrowed to int with a plain cast, which in the default unchecked
        /// context keeps only the low 32 bits.
        /// </summary>
        public DatatypeDescriptorArray(string datatypeID, string arrayDatatype, long lowerLimit, long upperLimit)
            : base(datatypeID, "Array")
        {
            this._arrayDatatype = arrayDatatype;
            this._lowerLimit = (int)lowerLimit;
            this._upperLimit = (int)upperLimit;
        }

        #region Xml methods

        /// <summary>
        /// Writes an empty element without name, limits or size; the size reaches the caller only
        /// through the returned BitSize.
        /// </summary>
        public override int XmlDatatypeDescription(StringBuilder sb, string name)
        {
            sb.Append("<Array />");
            return this.BitSize;
        }

        #endregion

    }
}
