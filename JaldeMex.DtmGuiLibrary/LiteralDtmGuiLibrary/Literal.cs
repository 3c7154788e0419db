/*
 * Central table of string constants shared across the library: caption and description texts, XML
 * element and path names, elementary type names, COM VARIANT type names, culture names, access
 * kinds and message templates. DatatypeDescriptor switches on the type names, so those values must
 * stay exactly as written. Every member is public const, so its value is copied into each
 * referencing assembly at compile time. A change therefore takes effect there only after that
 * assembly is rebuilt.
 */
using System;

namespace JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary
{
    public class Literal
    {
        // Description-Literals

        public const string LiteralAppearance = "Appearance";

        /// <summary>
        /// Captions and descriptions for display; several of these texts appear again further down
        /// under other names, so editing one constant leaves its twin unchanged.
        /// </summary>
        public const string LiteralControlDesign = "Control Design";

        public const string LiteralControlFont = "Control font";

        public const string LiteralDeterminesTheAccessOfTheParameterInput = "Determines the access of the parameter input.";

        public const string LiteralDeterminesTheOrientationOfTheTrackbar = "Determines the orientation of the trackbar.";

        public const string LiteralFont = "Font";

        public const string LiteralParameterData = "Parameter Data";

        public const string LiteralParameterDataId = "Parameter Data ID";

        public const string LiteralParameterId = "ParameterId";

        public const string LiteralParameterIdOfTheDevice = "Parameter ID of the device.";

        public const string LiteralTheInnerMarginAtTheTopOfTheControlByHorizontalAlign = "The inner margin at the top of the control by horizontal align.";

        public const string LiteralTheInnerMarginAtTheBottomOfTheControlByHorizontalAlign = "The inner margin at the bottom of the control by horizontal align.";

        public const string LiteralTheInnerMarginAtTheLeftOfTheControlByHorizontalAlign = "The inner margin at the left of the control by horizontal align.";

        public const string LiteralTheInnerMarginAtTheRightOfTheControlByHorizontalAlign = "The inner margin at the right of the control by horizontal align.";

        public const string LiteralTheMarginBetweenTheSingleControlParts = "The margin between the single control parts.";

        public const string LiteralTheTextAlignOfTheValueField = "The text align of the value field.";

        public const string LiteralTheTextColorOfTheValueField = "The text color of the value field.";

        public const string LiteralVerdana = "Verdana";

        /// <summary>
        /// Ends with a period so an element name can follow, e.g. DDXML_V39P + "ProfileBody" equals
        /// LiteralDDXML_V39_ProfileBody.
        /// </summary>
        public const string DDXML_V39P = "DDXML_V39.";


        // Exception-Literals

        public const string LiteralLineIs = " line=";

        /// <summary>
        /// Both position fragments begin with a space and end with '=' so a number can follow
        /// directly, e.g. LiteralLineIs + 12 + LiteralPosIs + 5 reads " line=12 pos=5".
        /// </summary>
        public const string LiteralPosIs = " pos=";

        /// <summary>
        /// Prefix ending in ": " for the exception message appended after it.
        /// </summary>
        public const string LiteralXmlException = "XmlException: ";


        // XML-Literals

        public const string LiteralIso15745Profile = "ISO15745Profile";

        /// <summary>
        /// XML element names; the DDXML_V39-qualified constants below are these same names with
        /// DDXML_V39P in front, e.g. DDXML_V39P + LiteralIso15745Profile equals
        /// LiteralDDXML_V39_Iso15745Profile.
        /// </summary>
        public const string LiteralProfileCombinations = "profileCombinations";


        /// <summary>
        /// Full type name of the .NET InvalidOperationException, held as text.
        /// </summary>
        public const string LiteralSystemInvalidOperationException = "System.InvalidOperationException";

        /// <summary>
        /// Same value as EN_US in the culture group; both constants hold "en-US".
        /// </summary>
        public const string LiteralEnUs = "en-US";

        public const string LiteralDDXML_V39_Iso15745Profile = "DDXML_V39.ISO15745Profile";

        public const string LiteralDDXML_V39_ProfileCombinations = "DDXML_V39.profileCombinations";

        public const string LiteralDDXML_V39_ProfileBody = "DDXML_V39.ProfileBody";

        public const string LiteralDDXML_V39_ProfilesBody = "DDXML_V39.ProfilesBody";

        /// <summary>
        /// Ends with ": " so the offending type name can be appended.
        /// </summary>
        public const string LiteralUnknownSimpleDatatype = "Unknown simple datatype: ";

        /// <summary>
        /// Same value as UploadAndCompareDecision further down.
        /// </summary>
        public const string LiteralUploadAndCompareDecision = "uploadAndCompareDecision";

        // Xml-Literals

        public const string TypeInformationSimple = "/TypeInformation/Simple";

        /// <summary>
        /// Attribute and kind names; TypeInformationSimple and TypeInformation above are rooted
        /// paths in XPath form that start at a TypeInformation root element.
        /// </summary>
        public const string IecType = "iecType";

        public const string TypeInformation = "/TypeInformation";

        /// <summary>
        /// Lowercase kind names, unlike the capitalized kind words that descriptors store as
        /// SimpleTypeName, so a case-sensitive comparison between the two never matches.
        /// </summary>
        public const string Array = "array";

        public const string Struct = "struct";

        public const string Enum = "enum";

        public const string Derived = "derived";


        /// <summary>
        /// Capitalized names; the ParameterProperty members lowLimit, highLimit and step differ in
        /// case, so ToString of those members does not equal these strings.
        /// </summary>
        public const string LowLimit = "LowLimit";
        public const string HighLimit = "HighLimit";
        public const string Step = "Step";
        public const string NA = "NA";

        public const string LiteralRoot="root";
        public const string LiteralNone="None";

        /// <summary>
        /// A complete start tag with angle brackets, unlike the bare names elsewhere in this class.
        /// </summary>
        public const string LiteralParameterGroupList = "<parameterGroupList>";

        public const string LiteralRootElementOfTheParameterGroupsInsideTheDdxml = "Root element of the parameter groups inside the DDXML.";

        // Literals for DDXMLHelper

        public const string Literal0 = "0";
        public const string Literal1 = "1";

        public const string LiteralInvalidInput = "Invalid input";

        // SimpleDatatype

        public const string BITSTRING = "BITSTRING";

        /// <summary>
        /// Type names that SizeOfSimpleType and DatatypeDescriptorSimple.XmlDatatypeDescription
        /// switch on; for example BOOL and BITSTRING size to 1 bit each, while STRING counts 8 bits
        /// per character.
        /// </summary>
        public const string BOOL = "BOOL";

        public const string BYTE = "BYTE";

        public const string CHAR = "CHAR";

        public const string DINT = "DINT";

        public const string DWORD = "DWORD";

        public const string INT = "INT";

        public const string LINT = "LINT";

        public const string LREAL = "LREAL";

        public const string LWORD = "LWORD";

        public const string REAL = "REAL";

        public const string SINT = "SINT";

        public const string STRING = "STRING";

        public const string UDINT = "UDINT";

        public const string UINT = "UINT";

        public const string ULINT = "ULINT";

        public const string USINT = "USINT";

        public const string WORD = "WORD";

        public const string WSTRING = "WSTRING";

        /// <summary>
        /// COM VARIANT type names as text, e.g. VT_I2 names a signed 16-bit integer and VT_BSTR a
        /// BSTR string.
        /// </summary>
        public const string LiteralVt_Ui2 = "VT_UI2";

        public const string LiteralVt_Bool = "VT_BOOL";

        public const string LiteralVt_Ui1 = "VT_UI1";

        public const string LiteralVt_I1 = "VT_I1";

        public const string LiteralVt_I4 = "VT_I4";

        public const string LiteralVt_Ui4 = "VT_UI4";

        public const string LiteralVt_I2 = "VT_I2";

        public const string LiteralVt_I8 = "VT_I8";

        public const string LiteralVt_R8 = "VT_R8";

        public const string LiteralVt_Ui8 = "VT_UI8";

        public const string LiteralVt_R4 = "VT_R4";

        public const string LiteralVt_Bstr = "VT_BSTR";

        /// <summary>
        /// Single separators for building messages; ColonSpace equals Colon + Space.
        /// </summary>
        public const string Space = " ";
        public const string Colon = ":";
        public const string ColonSpace = ": ";
        /// <summary>
        /// Angle brackets as separate strings, e.g. Lt + "Enum" + Gt gives "&lt;Enum&gt;".
        /// </summary>
        public const string Lt = "<";
        public const string Gt = ">";


        // Structures

        public const string LiteralTypeInformationXmlSimpleElement = "<TypeInformation> <Simple name=\"parameter\" type=\"";

        /// <summary>
        /// Pieces of one Simple type-information document, each closing one quoted attribute value
        /// and opening the next. Concatenated in order with values between them, e.g. type VT_UI2,
        /// iecType UINT and bitLength 16, they give &lt;TypeInformation&gt; &lt;Simple
        /// name="parameter" type="VT_UI2" iecType="UINT" bitPosition="0" bitLength="16"/&gt;
        /// &lt;/TypeInformation&gt;.
        /// </summary>
        public const string LiteralTypeInformationXmlSimpleIec = "\" iecType=\"";

        public const string LiteralTypeInformationXmlSimpleBitPosition = "\" bitPosition=\"0\" bitLength=\"";

        public const string LiteralTypeInformationXmlSimpleElementClosing = "\"/> </TypeInformation>";

        /// <summary>
        /// A complete fixed document for a 16-element BOOL array at 1 bit per element, 16 bits in
        /// all, the same size BitSize gives a DatatypeDescriptorArray over BOOL from 0 to 15.
        /// </summary>
        public const string LiteralTypeInformationXmlArray = "<TypeInformation> <Array iecType=\"BITSTRING\" name=\"V_varDeclaration\" startIndex=\"0\" elementCount=\"16\" bitPosition=\"0\"> <Simple type=\"VT_BOOL\" bitLength=\"1\" iecType=\"BOOL\"/></Array> </TypeInformation>";

        // Culture

        public const string EN_US = "en-US";

        /// <summary>
        /// Culture names in .NET notation; zh-CHS and zh-CHT are the older neutral names for
        /// Simplified and Traditional Chinese, and zh-CN is the specific culture for China.
        /// </summary>
        public const string ZH_CHS = "zh-CHS";

        public const string ZH_CHT = "zh-CHT";

        public const string ZH_CN = "zh-CN";

        /// <summary>
        /// Same value as LiteralNone above.
        /// </summary>
        public const string None = "None";
        public const string Unknown = "Unknown"; 
        public const string Compare = "Compare";
        public const string ConditionalAccess = "ConditionalAccess";
        public const string GUIControl = "GUIControl";
        public const string TransparentReady = "TransparentReady";

        /// <summary>
        /// Category and description texts; DcForeColorComment and DcTextAlignComment repeat the
        /// value-field texts near the top of the class word for word.
        /// </summary>
        public const string ParameterControlCategory = "Parameter Control";

        public const string ParameterIdComment = "ID of the device parameter.";

        public const string DcForeColorComment = "The text color of the value field.";

        public const string DcTextAlignComment = "The text align of the value field.";

        public const string DcReadOnlyComment = "Sets the access of the parameter to read-only.";

        /// <summary>
        /// Four access kinds in camel case, with readWrite written as one word.
        /// </summary>
        public const string AccessNoAccess = "noAccess";
        public const string AccessRead = "read";
        public const string AccessWrite = "write";
        public const string AccessReadWrite = "readWrite";

        
        /// <summary>
        /// Variable-set names in camel case, each ending in "Vars".
        /// </summary>
        public const string ConfigVars = "configVars";

        public const string InputVars = "inputVars";

        public const string OutputVars = "outputVars";

        public const string StatusVars = "statusVars";

        public const string VarTypeStatus = "VarTypeStatus";


        // Exception-Handling

        public const string ParameterUploadAndCompareFailed = "Parameter upload and compare failed: ";

        /// <summary>
        /// These prefixes end with ": " so detail text such as an exception message can be appended
        /// directly; the C at the end of most names marks that form.
        /// </summary>
        public const string ParameterDownloadFailedC = "Parameter download failed: ";

        public const string InitializationOfZallanexPrivateInterfaceFailed = "Initialization of ZallanexPrivateInterface failed: ";

        // Events and translate

        public const string SubscribeFailed3P = "Subscribe failed: targetId={0}, propertyId={1} (Exception={2})";

        /// <summary>
        /// The number before P in a name counts its String.Format placeholders, e.g.
        /// SubscribeFailed3P takes {0} to {2} for targetId, propertyId and the exception, while
        /// names ending in C are prefixes for concatenation.
        /// </summary>
        public const string SubscribeNotImplementedForC = "Subscribe not implemented for: ";

        public const string UnsubscribeNotImplementedForC = "Unsubscribe not implemented for: ";

        /// <summary>
        /// With two arguments, e.g. String.Format(EventFailed2P, "Load", "timeout") gives
        /// "Event(Load) failed: timeout".
        /// </summary>
        public const string EventFailed2P = "Event({0}) failed: {1}";

        public const string GotEventButtonPressedWithUnexpectedButtonC = "Got Event ButtonPressed with unexpected button: ";

        public const string UnexpectedXmlDocumentForEvent2P = "Unexpected Xml document for Event({0}): {1}";

        public const string GotUnexpectedEventC = "Got unexpected event: ";


        // Exceptions

        public const string InnerExceptionNotSet = "InnerException not set";

        /// <summary>
        /// Exception message texts; the 1P variants need one format argument, and String.Format
        /// throws a FormatException when a template refers to an index that has no argument, e.g.
        /// UniqueParameterIdNotFound1P with "P12" gives "Unique parameter-id (P12) not found".
        /// </summary>
        public const string NoValidDdxmlFileOrNotSupported = "No valid DDXML file or not supported.";

        public const string SupportedAreISO15745ProfileAndProfileCombinations = "Supported are: ISO15745Profile and profileCombinations";

        public const string UniqueParameterIdNotFound1P = "Unique parameter-id ({0}) not found";

        public const string UnexpextedDatatype1P = "Unexpexted datatype= {0}";

        public const string ParameterGroupIdIsNotDefined = "ParameterGroupId is not defined";

        public const string InternalErrorC = "Internal error: ";

        public const string VarDeclarationNotFound = "VarDeclaration not found";

        public const string DatatypeIsNotStruct1P = "Datatype is not @struct. ({0})";

        public const string ErrorDevParResponse2P = "ErrorDevParResponse [{0}]: {1}";

        public const string NoDtmInterfaceExists = "No DTM interface exists.";

        public const string GetSubParameterValueHasNoSimpleDatatype1P = "GetSubParameterValue has no simple datatype (wrong: {0})";

        public const string ToDoDatatypeIsNotImplementedC = "TODO: Datatype is not implemented: ";

        public const string PutSubParameterValueHasNoSimpleDatatype1P = "PutSubParameterValue has no simple datatype (wrong: {0})";

        public const string TheMethodOrOperationIsNotImplemented = "The method or operation is not implemented";


        public const string TheXmlDatatypeOfTheParameterIsInvalidC = "The XML datatype of the parameter is invalid: ";

        public const string ElementNameNotFoundC = "Element name not found: ";

        public const string OnlySupportedForDatatypeDescriptorStruct = "Only supported for DatatypeDescriptorStruct";

        public const string OnlySupportedForDatatypeDescriptorArray = "Only supported for DatatypeDescriptorArray";

        public const string ThePassedValueIsInappropriateToTheDatatypeOfTheParameterValue = "The passed value is inappropriate to the datatype of the parameter value.";

        public const string SimpleDatatypeIsNotImplemented1P = "Simple datatype: {0} is not implemented";


        // FDT3.0 - Additional attributes DTM_Configuration
        public const string UploadAndCompareDecision = "uploadAndCompareDecision";

        // FDT interface names
        public const string IDesigntime = "IDesigntime";
        /// <summary>
        /// Interface and object names as plain strings; IDesigntime matches the name of the
        /// interface that IRuntimeHelper returns.
        /// </summary>
        public const string DTMConnection = "DTMConnection";
        public const string DataSource = "DataSource";
        public const string InstanceDataSet = "InstanceDataSet";
        public const string PropertyList = "PropertyList";
        public const string ShowArea = "ShowArea";

        // FDT XML-Elements
        public const string ButtonPressed = "ButtonPressed";
        /// <summary>
        /// XML element and attribute names; Value and Name hold lowercase values, unlike the
        /// others.
        /// </summary>
        public const string Identification = "Identification";
        public const string Action = "Action";
        public const string Status = "Status";
        public const string Value = "value";
        public const string Name = "name";

        // FDT messagebox button buttons
        public const string ok = "OK";
        /// <summary>
        /// Button captions; the constant names are lowercase while the values are capitalized, e.g.
        /// ok holds "OK".
        /// </summary>
        public const string cancel = "Cancel";
        public const string apply = "Apply";

        // FDT FDTFunctionCall XML-Data names
        public const string FDT = "FDT";
        /// <summary>
        /// Meant to be combined into qualified names, e.g. FDT + CFunctionId gives
        /// "FDT:functionId".
        /// </summary>
        public const string FDTFunctionCall = "FDTFunctionCall";
        public const string CFunctionId = ":functionId";

        /// <summary>
        /// Labels and a two-slot format for composing exception reports, e.g.
        /// String.Format(SecondInBrackets2P, "Read failed", "Port") gives "Read failed [Port]".
        /// </summary>
        public const string InnerExceptionC = "InnerException:";
        public const string StackTraceC = "StackTrace:";
        public const string SecondInBrackets2P = "{0} [{1}]";
    }
}
