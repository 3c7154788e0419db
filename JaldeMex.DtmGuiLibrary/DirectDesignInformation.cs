/*
 * Answers design-time questions about parameters, their data types and parameter groups by
 * querying an XML document loaded once in the constructor. The constructor keeps the
 * ApplicationProcess element or records why it could not, and every query first returns that
 * recorded load error. Find and FindGroup match elements by uniqueID, FindParameter maps a handle
 * to a position, and ResolveType with the recursive MakeDescriptor turns a type reference into a
 * tree of DatatypeDescriptor objects. Nothing is cached; each call runs its XPath queries against
 * the document again.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Reads the design file (DDXML) that sits next to the driver. Its root is ISO15745Profile or
    /// profileCombinations, and ProfileBody/ApplicationProcess holds dataTypeList, parameterList
    /// and parameterGroupList. A parameter's handle is its position in parameterList. Every method
    /// returns null on success; a file that could not be read makes each of them return that error.
    /// </summary>
    public class DirectDesignInformation : IDesigntime
    {
        /// <summary>
        /// Non-null exactly when _loadError is null, so helpers that checked _loadError may use it
        /// freely.
        /// </summary>
        private XmlElement _applicationProcess;

        /// <summary>
        /// Set at most once, in the constructor.
        /// </summary>
        private ErrorItem _loadError;

        public DirectDesignInformation(string xmlPath)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities that the file refers to are not fetched.
            doc.XmlResolver = null;
            try
            {
                // Only XmlException is caught below, so a missing or unreadable file makes the
                // constructor throw instead of recording an error.
                doc.Load(xmlPath);
                string rootName = doc.DocumentElement.Name;
                if (rootName == Literal.LiteralIso15745Profile || rootName == Literal.LiteralProfileCombinations)
                {
                    // .// searches at any depth, so under profileCombinations the first
                    // ProfileBody/ApplicationProcess in document order is used.
                    _applicationProcess = doc.DocumentElement.SelectSingleNode(".//ProfileBody/ApplicationProcess") as XmlElement;
                }
                if (_applicationProcess == null)
                {
                    _loadError = new ErrorItem(Literal.NoValidDdxmlFileOrNotSupported + Literal.Space + Literal.SupportedAreISO15745ProfileAndProfileCombinations);
                }
            }
            catch (XmlException e)
            {
                // The message carries the parser's line and position, to point at the spot in the
                // file.
                _loadError = new ErrorItem(Literal.LiteralXmlException + e.Message + Literal.LiteralLineIs + e.LineNumber + Literal.LiteralPosIs + e.LinePosition);
            }
        }

        #region Helpers

        /// <summary>
        /// Finds the element on path below ApplicationProcess whose attribute has the given value.
        /// </summary>
        private ErrorItem Find(string path, string attribute, string value, string notFound, out XmlElement found)
        {
            // found stays null on every failure path, including the load error.
            found = null;
            if (_loadError != null)
            {
                return _loadError;
            }
            // The first element in document order with the matching attribute wins; later
            // duplicates are never returned.
            foreach (XmlElement element in _applicationProcess.SelectNodes(path))
            {
                if (element.GetAttribute(attribute) == value)
                {
                    found = element;
                    return null;
                }
            }
            return new ErrorItem(notFound);
        }

        private ErrorItem FindGroup(string parametergroupUniqueId, out XmlElement group)
        {
            // The // step descends, so a group nested inside another group is also found by its
            // uniqueID.
            return Find("parameterGroupList//parameterGroup", "uniqueID", parametergroupUniqueId, Literal.ParameterGroupIdIsNotDefined, out group);
        }

        /// <summary>
        /// Reads a value of the group with that uniqueID.
        /// </summary>
        private ErrorItem FromGroup<T>(string parametergroupUniqueId, Converter<XmlElement, T> read, out T value)
        {
            // The reader runs only when the group was found; otherwise value stays default(T),
            // which is null for the strings read here.
            value = default(T);
            XmlElement group;
            ErrorItem error = FindGroup(parametergroupUniqueId, out group);
            if (!(bool)error)
            {
                value = read(group);
            }
            return error;
        }

        private ErrorItem FindParameter(int parameterHandle, out XmlElement parameter)
        {
            parameter = null;
            if (_loadError != null)
            {
                return _loadError;
            }
            // Uses the same XPath as GetParameterHandle, so a handle returned there addresses the
            // same element here; for example, the third parameter in the list has handle 2.
            XmlNodeList parameters = _applicationProcess.SelectNodes("parameterList/parameter");
            if (parameterHandle >= 0 && parameterHandle < parameters.Count)
            {
                parameter = (XmlElement)parameters[parameterHandle];
                return null;
            }
            // The message shows the handle number, not a uniqueID.
            return new ErrorItem(string.Format(Literal.UniqueParameterIdNotFound1P, parameterHandle));
        }

        /// <summary>
        /// The given attribute of each element on path below parent.
        /// </summary>
        private static string[] ChildAttributes(XmlElement parent, string path, string attribute)
        {
            // Values come in document order, so index i matches the i-th element on path.
            List<string> result = new List<string>();
            foreach (XmlElement child in parent.SelectNodes(path))
            {
                result.Add(child.GetAttribute(attribute));
            }
            return result.ToArray();
        }

        /// <summary>
        /// The text of the element's first child of that name, such as its label or description.
        /// </summary>
        private static string FirstText(XmlElement element, string name)
        {
            // The indexer picks the first child element of that name; InnerText joins all text
            // below it.
            XmlElement first = element[name];
            return first == null ? null : first.InnerText;
        }

        /// <summary>
        /// The optional size attribute of an enum, or of a parameter or varDeclaration of a simple
        /// type; null where there is none.
        /// </summary>
        private static string Size(XmlElement element)
        {
            return element.HasAttribute("size") ? element.GetAttribute("size") : null;
        }

        /// <summary>
        /// The type of a parameter, varDeclaration, array or enum: its simple type element (such as
        /// UINT), or the dataTypeList entry its dataTypeIDRef points to.
        /// </summary>
        private ErrorItem ResolveType(XmlElement owner, out XmlElement type)
        {
            type = null;
            // Children are scanned in order, and the first dataTypeIDRef or recognised simple type
            // decides the result.
            foreach (XmlNode child in owner.ChildNodes)
            {
                if (child.Name == "dataTypeIDRef")
                {
                    string id = ((XmlElement)child).GetAttribute("uniqueIDRef");
                    return Find("dataTypeList/*", "uniqueID", id, string.Format(Literal.UnexpextedDatatype1P, id), out type);
                }
                if (DatatypeDescriptor.SizeOfSimpleType(child.Name) > 0)
                {
                    type = (XmlElement)child;
                    return null;
                }
            }
            // Reached when the owner has neither; the message names the owner's uniqueID.
            return new ErrorItem(string.Format(Literal.UnexpextedDatatype1P, owner.GetAttribute("uniqueID")));
        }

        private ErrorItem MakeDescriptor(XmlElement owner, out DatatypeDescriptor descriptor)
        {
            descriptor = null;
            XmlElement type;
            ErrorItem error = ResolveType(owner, out type);
            if ((bool)error)
            {
                return error;
            }
            string id = type.GetAttribute("uniqueID");
            XmlElement simpleType;
            // The switch is on the element name of the resolved type, so a struct, array, enum or
            // derived entry picks its own case, and anything else must be a simple type.
            switch (type.Name)
            {
                case Literal.Struct:
                    List<DatatypeDescriptor> members = new List<DatatypeDescriptor>();
                    // Each member resolves its own type, recursing through nested structs; the
                    // first member that fails aborts the whole descriptor.
                    foreach (XmlElement varDeclaration in type.SelectNodes("varDeclaration"))
                    {
                        DatatypeDescriptor member;
                        error = MakeDescriptor(varDeclaration, out member);
                        if ((bool)error)
                        {
                            return error;
                        }
                        members.Add(member);
                    }
                    // Names and member descriptors are parallel arrays in declaration order.
                    descriptor = new DatatypeDescriptorStruct(id, ChildAttributes(type, "varDeclaration", "name"), members.ToArray());
                    break;
                case Literal.Array:
                    // The element type is resolved from the array entry itself, so simpleType may
                    // also be a dataTypeList entry reached through dataTypeIDRef, and its element
                    // name is what gets passed on.
                    error = ResolveType(type, out simpleType);
                    if (!(bool)error)
                    {
                        XmlElement subrange = type["subrange"];
                        // Example: a subrange with lowerLimit "0" and upperLimit "3" gives bounds
                        // 0 and 3; a limit that is not an integer makes long.Parse throw rather
                        // than return an ErrorItem.
                        descriptor = new DatatypeDescriptorArray(id, simpleType.Name, long.Parse(subrange.GetAttribute("lowerLimit")), long.Parse(subrange.GetAttribute("upperLimit")));
                    }
                    break;
                case Literal.Enum:
                    error = ResolveType(type, out simpleType);
                    if (!(bool)error)
                    {
                        List<string> labels = new List<string>();
                        List<string> descriptions = new List<string>();
                        // Values, labels and descriptions stay index-aligned; an enumValue without
                        // a label or description adds null at that index.
                        foreach (XmlElement enumValue in type.SelectNodes("enumValue"))
                        {
                            labels.Add(FirstText(enumValue, "label"));
                            descriptions.Add(FirstText(enumValue, "description"));
                        }
                        // Unlike the simple case, the size is read from the enum entry rather than
                        // from the owner.
                        descriptor = new DatatypeDescriptorEnum(id, ChildAttributes(type, "enumValue", "value"), labels.ToArray(), descriptions.ToArray(), simpleType.Name, Size(type));
                    }
                    break;
                case Literal.Derived:
                    descriptor = new DatatypeDescriptorDerived(id);
                    break;
                default:
                    // A simple type: the size sits on the parameter or varDeclaration that uses it.
                    if (DatatypeDescriptor.SizeOfSimpleType(type.Name) == 0)
                    {
                        return new ErrorItem(string.Format(Literal.UnexpextedDatatype1P, type.Name));
                    }
                    // owner is the parameter or varDeclaration being described, not the type
                    // element.
                    descriptor = new DatatypeDescriptorSimple(type.Name, Size(owner));
                    break;
            }
            // Null unless an array or enum element type failed to resolve, in which case
            // descriptor stays null.
            return error;
        }

        private static DatatypeDescriptor FindNested(DatatypeDescriptor descriptor, string datatypeID)
        {
            // Depth-first and pre-order: the node itself is tested before its members.
            if (descriptor.datatypeID == datatypeID)
            {
                return descriptor;
            }
            DatatypeDescriptorStruct dts = descriptor as DatatypeDescriptorStruct;
            if (dts != null)
            {
                // Only struct members are searched; array and enum descriptors are leaves here.
                foreach (DatatypeDescriptor member in dts.varDeclaration)
                {
                    DatatypeDescriptor found = FindNested(member, datatypeID);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Parameters and datatypes

        public ErrorItem GetParameterHandle(string parameterUniqueId, out int parameterHandle)
        {
            // Stays -1 when the file failed to load or the id is absent.
            parameterHandle = -1;
            if (_loadError != null)
            {
                return _loadError;
            }
            string[] ids = ChildAttributes(_applicationProcess, "parameterList/parameter", "uniqueID");
            // With duplicate uniqueIDs, the first occurrence gives the handle; for example, ids
            // {"A", "B", "C"} and "C" give handle 2.
            parameterHandle = Array.IndexOf(ids, parameterUniqueId);
            return parameterHandle < 0 ? new ErrorItem(string.Format(Literal.UniqueParameterIdNotFound1P, parameterUniqueId)) : null;
        }

        public ErrorItem GetParameterComplexDatatype(int parameterHandle, out DatatypeDescriptor datatypeDescriptor)
        {
            datatypeDescriptor = null;
            XmlElement parameter;
            ErrorItem error = FindParameter(parameterHandle, out parameter);
            if (!(bool)error)
            {
                // The descriptor tree is rebuilt on every call rather than stored.
                error = MakeDescriptor(parameter, out datatypeDescriptor);
            }
            return error;
        }

        public ErrorItem GetNestedComplexDatatype(int parameterHandle, string datatypeID, out DatatypeDescriptor datatypeDescriptor)
        {
            datatypeDescriptor = null;
            DatatypeDescriptor parameterDatatype;
            ErrorItem error = GetParameterComplexDatatype(parameterHandle, out parameterDatatype);
            if (!(bool)error)
            {
                // The parameter's own type counts too, so asking for its top-level datatypeID
                // returns the whole descriptor.
                datatypeDescriptor = FindNested(parameterDatatype, datatypeID);
                if (datatypeDescriptor == null)
                {
                    error = new ErrorItem(Literal.VarDeclarationNotFound);
                }
            }
            return error;
        }

        /// <summary>
        /// A simple type gives its IEC name; a complex one gives Literal.Array, Struct, Enum or
        /// Derived, the names of the dataTypeList entries.
        /// </summary>
        public ErrorItem GetDatatypeSimplified(int parameterHandle, out string datatype, out bool isSimple)
        {
            datatype = null;
            isSimple = false;
            XmlElement parameter;
            XmlElement type;
            ErrorItem error = FindParameter(parameterHandle, out parameter);
            if (!(bool)error)
            {
                // Only the parameter's outer type is resolved; struct members and array or enum
                // element types are not examined.
                error = ResolveType(parameter, out type);
                if (!(bool)error)
                {
                    datatype = type.Name;
                    // Example: a parameter holding a UINT child gives "UINT" and true; one that
                    // refers to a struct entry gives that entry's element name and false.
                    isSimple = DatatypeDescriptor.SizeOfSimpleType(type.Name) > 0;
                }
            }
            return error;
        }

        public ErrorItem GetLabel(DatatypeDescriptorStruct dts, string elementName, out string label)
        {
            label = null;
            XmlElement datatype;
            // Only struct entries in dataTypeList are searched, so a uniqueID that belongs to
            // another kind gives the not-a-struct message.
            ErrorItem error = Find("dataTypeList/struct", "uniqueID", dts.datatypeID, string.Format(Literal.DatatypeIsNotStruct1P, dts.datatypeID), out datatype);
            if (!(bool)error)
            {
                // Preset to not-found and cleared on the first varDeclaration with that name; a
                // match without a label still succeeds, with label null.
                error = new ErrorItem(Literal.ElementNameNotFoundC + elementName);
                foreach (XmlElement varDeclaration in datatype.SelectNodes("varDeclaration"))
                {
                    if (varDeclaration.GetAttribute("name") == elementName)
                    {
                        label = FirstText(varDeclaration, "label");
                        error = null;
                        break;
                    }
                }
            }
            return error;
        }

        #endregion

        #region IParametergroupInfo Members

        /// <summary>
        /// Literal.LiteralRoot gives the top-level groups.
        /// </summary>
        public ErrorItem GetParametergroupList(string parametergroupUniqueId, out string[] parametergroupList)
        {
            parametergroupList = null;
            XmlElement group = _applicationProcess;
            string path = "parameterGroupList/parameterGroup";
            ErrorItem error = _loadError;
            // For the root, group stays the ApplicationProcess and error stays the load error, so
            // no group lookup happens.
            if (parametergroupUniqueId != Literal.LiteralRoot)
            {
                error = FindGroup(parametergroupUniqueId, out group);
                // Below a named group, only its direct child groups are listed, not deeper ones.
                path = "parameterGroup";
            }
            if (!(bool)error)
            {
                parametergroupList = ChildAttributes(group, path, "uniqueID");
            }
            return error;
        }

        public ErrorItem GetParameterList(string parametergroupUniqueId, out string[] parameterList)
        {
            // These are the uniqueIDs that GetParameterHandle turns into handles, not handles
            // themselves.
            return FromGroup(parametergroupUniqueId, group => ChildAttributes(group, "parameterRef", "uniqueIDRef"), out parameterList);
        }

        public ErrorItem GetKindOfAccess(string parametergroupUniqueId, out string kindOfAccess)
        {
            return FromGroup(parametergroupUniqueId, group => group.GetAttribute("kindOfAccess"), out kindOfAccess);
        }

        public ErrorItem GetLabel(string parametergroupUniqueId, out string label)
        {
            // Null when the group has no label element.
            return FromGroup(parametergroupUniqueId, group => FirstText(group, "label"), out label);
        }

        public ErrorItem GetDescription(string parametergroupUniqueId, out string description)
        {
            return FromGroup(parametergroupUniqueId, group => FirstText(group, "description"), out description);
        }

        #endregion
    }
}
