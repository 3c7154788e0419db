/*
 * Adapts a DTM object to the GUI library's runtime interfaces. It casts the Dtm to the FDT
 * interfaces it needs, reads parameter attributes one mask at a time, and turns each answer into a
 * string or value plus an ErrorItem that is null on success. Handle lookups rest on shared caches:
 * GetParameterHandleList builds index-to-handle and handle-to-index tables, and FillLookupCache
 * adds the unique-id tables from them. GetParameterHandle records the caller's DDXML id on a
 * cached entry, and the complex-datatype calls later resolve a handle through that id into the
 * DirectDesignInformation. That object exists only when ExtraInitialization found an XML file
 * beside the DTM; without it, group and complex-type queries return "not supported" errors.
 * Monitoring keeps a handle-to-refresh-time dictionary and tells the DTM to start or end
 * monitoring after each change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Jigfdt.Fdt100;
using ISFDTTEMPLATE4Lib;

using JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Implements every GUI-facing interface on one object, so GetRuntimeArgs can hand out this
    /// instance as the single runtime argument. Dtm must be set before any parameter call, because
    /// the interface properties below cast it on first use.
    /// </summary>
    public class RuntimeWrapper: IRuntime
                                 ,IParameterInfo
                                 ,IParametergroupInfo
                                 ,IParameterProperty
                                 ,IParameterType
                                 ,IParameterValue
                                 ,IErrorOutput
                                 ,IComplexDatatype
                                 ,IParameterMonitoring
                                 ,IRuntimeHelper
    {
        /// <summary>
        /// When true, GetParameterDatatype builds a simple TypeInformation string for parameters
        /// whose DTM type information is empty, instead of returning that empty string.
        /// </summary>
        private bool _systemParameterForGuiEnabled;

        /// <summary>
        /// Stays null unless ExtraInitialization found the XML file. Every design-information query
        /// in this class first checks it and returns a "not supported for Runtime" error while it
        /// is null.
        /// </summary>
        private DirectDesignInformation _directDesignInformation;
        
        /// <summary>
        /// Looks for a design-information XML next to the DTM assembly and loads it if present. It
        /// must run before the group, nested-type and simplified-type queries for those to work.
        /// </summary>
        public void ExtraInitialization(string dtmFullPath, string dllName, string guiName)
        {
            // Every ".dll" in the path becomes ".xml", so "C:\Dtms\Pump.dll" is checked as
            // "C:\Dtms\Pump.xml". The match is case-sensitive.
            string dtmXmlName = dtmFullPath.Replace(".dll", ".xml");
            if (File.Exists(dtmXmlName))
            {
                // If no file exists, the field keeps its earlier value, which starts as null.
                _directDesignInformation = new DirectDesignInformation(dtmXmlName);
            }
        }

        /// <summary>
        /// Dtm object
        /// </summary>
        private Jigfdt.Fdt100.IDtm _dtm;
        /// <summary>
        /// Dtm object
        /// </summary>
        public Jigfdt.Fdt100.IDtm Dtm
        {
            // ParameterInfo and ParameterHandler4 keep the interface they cast from the first Dtm
            // they saw, so a later assignment here does not change those two.
            get { return _dtm; }
            set { _dtm = value; }
        }

        /// <summary>
        /// FdtContainer object
        /// </summary>
        private Jigfdt.Fdt100.IFdtContainer _fdtContainer;
        /// <summary>
        /// FdtContainer object
        /// </summary>
        public Jigfdt.Fdt100.IFdtContainer FdtContainer
        {
            get { return _fdtContainer; }
            set { _fdtContainer = value; }
        }

        /// <summary>
        /// Identifies this GUI instance to the DTM; it is sent with SendCloseActiveX and with the
        /// monitoring start and end messages.
        /// </summary>
        private string _invokeId;
        public string InvokeId
        {
            get { return _invokeId; }
            set { _invokeId = value; }
        }

        /// <summary>
        /// Returned unchanged by GetFunctionCall.
        /// </summary>
        private string _functionCall;
        public string FunctionCall
        {
            get { return _functionCall; }
            set { _functionCall = value; }
        }

        /// <summary>
        /// Direct access to IisFdtParameterInfo interface.
        /// Is initialized on first call only.
        /// </summary>
        private IisFdtParameterInfo _parameterInfo = null;
        /// <summary>
        /// Every attribute read in this class goes through this cast of the Dtm.
        /// </summary>
        private IisFdtParameterInfo ParameterInfo
        {
            get
            {
                if (_parameterInfo == null)
                {
                    // A Dtm that does not implement the interface throws InvalidCastException
                    // here. A null Dtm leaves the field null, so the cast is tried again on the
                    // next access.
                    _parameterInfo = (IisFdtParameterInfo)Dtm;
                }
                return _parameterInfo;
            }
        }

        /// <summary>
        /// Direct access to IisFdtParameterHandler4 interface.
        /// Is initialized on first call only.
        /// </summary>
        private IisFdtParameterHandler4 _parameterHandler4 = null;
        /// <summary>
        /// Used for value reads and writes and for blocking device access.
        /// </summary>
        private IisFdtParameterHandler4 ParameterHandler4
        {
            get
            {
                if (_parameterHandler4 == null)
                {
                    // Same rule as ParameterInfo: the cast throws on a Dtm without this interface
                    // and is retried while the Dtm is null.
                    _parameterHandler4 = (IisFdtParameterHandler4)Dtm;
                }
                return _parameterHandler4;
            }
        }

        /// <summary>
        /// Returns the objects which are passed to the BeginInvoke() in order to create a new instance of the Gui
        /// </summary>
        public object[] GetRuntimeArgs()
        {
            // The array is typed IRuntime[] but returned as object[] through array covariance. It
            // holds exactly one element, this wrapper.
            return new IRuntime[] {this};
        }

        /// <summary>
        /// Provides access to the IDtm interface of the Dtm
        /// </summary>
        /// <returns>A reference to the IDtm interface of the Dtm, which is executing the Gui</returns>
        public Jigfdt.Fdt100.IDtm GetDtmInterface()
        {
            return Dtm;
        }

        public Jigfdt.Fdt100.IFdtContainer GetFdtContainerInterface()
        {
            return FdtContainer;
        }

        /// <summary>
        /// Requestes the current value of a device parameter a blocking request for the value from the device.
        /// </summary>
        /// <param name="parameterHandle">Parameter Handle</param>
        /// <param name="value">Value of parameter</param>
        /// <returns>ErrorItem</returns>
        public ErrorItem BlockingReadDeviceParameter(int parameterHandle, out object value)
        {
            // A null result means success. value stays null on any failure.
            ErrorItem result = null;
            value = null;
            try
            {
                // The handle is cast to uint as the handler expects. The handler reports only
                // success or failure, so the value is fetched separately below.
                if (ParameterHandler4.BlockingReadDeviceParameter((uint)parameterHandle))
                {
                    // After a successful read, the value is taken from the parameter's
                    // cached-value attribute. A null there counts as a failure even though the
                    // device read succeeded.
                    value = ParameterInfo.GetParameterAttribute((uint)parameterHandle, tagPARAMINFO_MASK.eMaskValueCache);
                    if (value == null)
                    {
                        result = new ErrorItem("GetParameterAttribute(eMaskValueCache) failed");
                    }
                }
                else
                {
                    result = new ErrorItem("ParameterHandler4.BlockingReadDeviceParameter failed");
                }
            }
            catch (Exception e)
            {
                // Any exception, including an InvalidCastException from the first use of
                // ParameterHandler4, is turned into an ErrorItem carrying its message.
                result = new ErrorItem(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes the value into the device as a blocking function
        /// </summary>
        /// <param name="parameterHandle">Parameter Handle</param>
        /// <param name="value">Value to write into device</param>
        /// <returns>ErrorItem</returns>
        public ErrorItem BlockingWriteDeviceParameter(int parameterHandle, object value)
        {
            // Null on success, the same convention as the blocking read.
            ErrorItem result = null;
            try
            {
                // A false return from the handler and an exception both become an ErrorItem;
                // nothing is thrown to the caller.
                if (!ParameterHandler4.BlockingWriteDeviceParameter((uint)parameterHandle, value))
                {
                    result = new ErrorItem("ParameterHandler4.BlockingWriteDeviceParameter failed");
                }
            }
            catch (Exception e)
            {
                result = new ErrorItem(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Asks the DTM to close the GUI identified by InvokeId. Returns false when no Dtm is set;
        /// otherwise it returns what SendCloseActiveX reports.
        /// </summary>
        public bool CloseGui()
        {
            bool result = false;

            if (Dtm != null)
            {
                // A direct cast, so a Dtm without IisFdtActiveXContainer throws
                // InvalidCastException instead of returning false.
                IisFdtActiveXContainer actContainer = ((IisFdtActiveXContainer)this.Dtm);

                if (actContainer != null)
                {
                    result = actContainer.SendCloseActiveX(this.InvokeId);
                }
            }

            return result;
        }
        
        #region IParameterInfo Members

        public string GetFunctionCall()
        {
            return FunctionCall;
        }
        
        public string GetInvokeId()
        {
            return this.InvokeId;
        }

        /// <summary>
        /// Starts as true. While false, GetAccess reports read access for every handle without
        /// asking the DTM.
        /// </summary>
        bool m_dataSetIsLocked = true;
        public void DataSetIsLocked(bool locked)
        {
            m_dataSetIsLocked = locked;
        }

        public bool SystemParameterForGuiEnabled
        {
            get { return _systemParameterForGuiEnabled; }
            set { _systemParameterForGuiEnabled = value; }
        }

        /// <summary>
        /// Rebuilds IdLookup (index to handle) on every call and adds any new handle-to-index pairs
        /// to IdLookupScout. The numbers returned here are the handles that the other methods take.
        /// </summary>
        public int[] GetParameterHandleList()
        {
            int count = ParameterInfo.GetParameterCount();
            IdLookup = new int[count];
            // A count of 0 gives an empty array and adds nothing to the scout.
            for (int idx = 0; idx < count; idx++)
            {
                IdLookup[idx] = ParameterInfo.GetParameterIdByIndex(idx);
                // IdLookupScout is never cleared, so it also keeps pairs added by earlier calls.
                // If a handle seen before now sits at a different index, the call throws. The same
                // happens when a handle appears twice in one list: handle 5 at index 0 and again
                // at index 1 throws on the second.
                if (IdLookupScout.ContainsKey(IdLookup[idx]))
                {
                    if (IdLookupScout[IdLookup[idx]] != idx)
                    {
                        throw new Exception("Lookup cache corrupted! IdLookup[n] != n ("+IdLookup[idx]+") != ("+idx+")");
                    }
                }
                else
                {
                    IdLookupScout.Add(IdLookup[idx], idx);
                }
            }
            // The same array is also kept in IdLookup, so callers share it with the caches.
            return IdLookup;
        }

        /// <summary>
        /// Null until GetParameterHandleList first runs. FillLookupCache fetches it only in that
        /// case and otherwise reuses the existing list.
        /// </summary>
        private int[] IdLookup;

        // help for address scanning:
        private Dictionary<int, int> IdLookupScout = new Dictionary<int,int>();
        
        /// <summary>
        /// Fills the lookup caches
        /// </summary>
        private ErrorItem FillLookupCache()
        {
            // Null on success. On failure, both tables are reset to null before returning.
            ErrorItem result = null;

            // The handle list is fetched only when none exists yet, so a refill reuses the list
            // from the first fetch.
            if (IdLookup == null)
            {
                GetParameterHandleList();
            }

            // ParameterHandleList is indexed directly by handle, so it is sized by the largest
            // handle. Handles {3, 10, 4} give 11 slots, of which 3, 4 and 10 are filled and the
            // rest stay null. An empty list gives one null slot.
            int maxHandle = 0;
            foreach (int id in IdLookup)
            {
                if (id > maxHandle)
                {
                    maxHandle = id;
                }
            }
            // Dense table in list order, searched linearly by GetParameterHandle.
            IdsPackedWithHandles = new HandleWithID[IdLookup.Length];
            ParameterHandleList = new HandleWithID[maxHandle + 1];

            for (int idx = 0; idx < IdLookup.Length; idx++)
            {
                int id = IdLookup[idx];

                // Reads the DTM's unique id for each handle. Entry i of the dense table and slot
                // id of the sparse table point to the same HandleWithID object, so a DDXML id set
                // through one is seen through the other.
                object oidString = ParameterInfo.GetParameterAttribute(id, tagPARAMINFO_MASK.eMaskUniqueId);
                if (oidString != null)
                {
                    if (oidString is string)
                    {
                        IdsPackedWithHandles[idx] = new HandleWithID(id, (string)oidString);
                        ParameterHandleList[id] = IdsPackedWithHandles[idx];
                    }
                    else
                    {
                        // The first non-string or missing id stops the fill.
                        result = new ErrorItem("Type mismatch: expected:System.String delivered: " + oidString.GetType().ToString());
                        break;
                    }
                }
                else
                {
                    result = new ErrorItem("No object returned");
                    break;
                }
            }
            // A fill that stopped leaves no half-filled tables, so the next lookup fills them again.
            if (result != null)
            {
                IdsPackedWithHandles = null;
                ParameterHandleList = null;
            }
            return result;
        }

        /// <summary>
        /// Null until FillLookupCache succeeds. Each refill creates new HandleWithID objects, so a
        /// DDXML id recorded by GetParameterHandle appears only on entries made before that call.
        /// </summary>
        private HandleWithID[] IdsPackedWithHandles;
        /// <summary>
        /// Sparse table indexed by handle; slots for numbers that are not handles stay null.
        /// </summary>
        private HandleWithID[] ParameterHandleList;

        /// <summary>
        /// Returns the DTM's unique id for a handle, filling the caches first if needed.
        /// </summary>
        public ErrorItem GetUniqueId(int parameterHandle, out string parameterUniqueId)
        {
            string result = null;
            ErrorItem resultErr = null;

            // A refill is tried when the table is missing or too short for the handle. With 11
            // slots, handle 11 triggers one, but the refill reuses the same handle list, so the
            // handle stays out of range.
            if (ParameterHandleList == null || ParameterHandleList.Length <= parameterHandle)
            {
                resultErr = FillLookupCache();
            }

            // The explicit bool conversion of ErrorItem decides whether to go on after the fill.
            if (!(bool)resultErr)
            {
                // returns single string
                if (IdLookupScout.ContainsKey(parameterHandle))
                {
                    result = ParameterHandleList[parameterHandle].idString;
                }
                else
                {
                    // An unknown handle gives an error like "parameterHandle(42) is undefined",
                    // and the out value stays null.
                    resultErr = ParameterHandleUndefinedError(parameterHandle);
                }
            }
            parameterUniqueId = result;
            return resultErr;
        }

        /// <summary>
        /// Shared by the unique-id and datatype lookups for a handle that was never listed.
        /// </summary>
        private static ErrorItem ParameterHandleUndefinedError(int parameterHandle)
        {
            ErrorItem resultErr = new ErrorItem(string.Format("parameterHandle({0}) is undefined", parameterHandle));
            return resultErr;
        }

        /// <summary>
        /// GetDdxmlUniqueId()
        /// </summary>
        public ErrorItem GetDdxmlUniqueId(int parameterHandle, out string parameterDdxmlUniqueId)
        {
            string result = null;
            ErrorItem resultErr = null;

            if (ParameterHandleList == null || ParameterHandleList.Length <= parameterHandle)
            {
                resultErr = FillLookupCache();
            }

            if (!(bool)resultErr)
            {
                // returns single string
                if (IdLookupScout.ContainsKey(parameterHandle))
                {
                    result = ParameterHandleList[parameterHandle].idStringDDXML;
                }
                else
                {
                    resultErr = ParameterHandleUndefinedError(parameterHandle);
                }
            }
            parameterDdxmlUniqueId = result;
            return resultErr;
        }

        /// <summary>
        /// Turns a DDXML-style id into the form the DTM uses: dots become underscores and "_Id" is
        /// appended, so "Device.Temperature" becomes "Device_Temperature_Id". A null argument
        /// throws NullReferenceException.
        /// </summary>
        private string MakeModifiedParameterID(string parameterUniqueId)
        {
            string result = parameterUniqueId.Replace('.','_');
            result += "_Id";
            return result;
        }

        /// <summary>
        /// Finds the handle whose DTM unique id matches the given id, and records the given id as
        /// that handle's DDXML id for later complex-datatype queries.
        /// </summary>
        public ErrorItem GetParameterHandle(string parameterUniqueId, out int parameterHandle)
        {
            ErrorItem result = null;
            int tempParameterHandle = 0;

            // Only the dense table is checked here. When it already exists, no refill happens even
            // if the DTM's list has changed since.
            if (IdsPackedWithHandles == null)
            {
                result = FillLookupCache();
            }

            if (!(bool)result)
            {
                // The first pass tries the modified form: "A.B" is compared with "A_B_Id". The
                // second pass tries the id exactly as given.
                string modifiedUniqueId = MakeModifiedParameterID(parameterUniqueId);
                foreach (HandleWithID idPair in IdsPackedWithHandles)
                {
                    if (modifiedUniqueId.Equals(idPair.idString))
                    {
                        tempParameterHandle = idPair.handle;
                        // The caller's own spelling, "A.B" rather than "A_B_Id", is stored.
                        // GetDdxmlUniqueId later returns it and uses it as the key into the design
                        // information.
                        idPair.idStringDDXML = parameterUniqueId;
                        break;
                    }
                }

                // A handle of 0 serves as "no match", so a match whose handle is 0 also falls
                // through to this second pass.
                if (tempParameterHandle == 0)
                {
                    foreach (HandleWithID idPair in IdsPackedWithHandles)
                    {
                        if (parameterUniqueId.Equals(idPair.idString))
                        {
                            tempParameterHandle = idPair.handle;
                            idPair.idStringDDXML = parameterUniqueId;
                            break;
                        }
                    }
                }

                if (tempParameterHandle == 0)
                {
                    // The out handle is 0 whenever this error is returned.
                    result = new ErrorItem("parameterUniqueId(" + parameterUniqueId + ") not found!");
                }
            }
            parameterHandle = tempParameterHandle;
            return result;
        }

        /// <summary>
        /// Maps the DTM's access and status attributes onto the library's access literals.
        /// </summary>
        public ErrorItem GetAccess(int parameterHandle, out string access)
        {
            ErrorItem result = null;
            // An unlocked data set is reported as read-only without asking the DTM. This branch
            // never returns an error.
            if (m_dataSetIsLocked == false)
            {
                access = Literal.AccessRead;
            }
            else
            {
                string temp = null;

                object oaccess = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskAccess);
                if (oaccess != null)
                {
                    // The access attribute is unboxed as uint. A box of any other numeric type
                    // throws InvalidCastException, which is not caught.
                    uint u = (uint)oaccess;
                    // An access value of 0 means no access, and the status is not read.
                    if (u == 0)
                    {
                        temp = Literal.AccessNoAccess;
                    }
                    else
                    {
                        // oaccess is reused, so a null status also reaches the error check below.
                        // Whatever access was worked out so far is still set in that case.
                        oaccess = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskParameterStatus);
                        if (oaccess != null)
                        {
                            tagPARAM_STATUS status = (tagPARAM_STATUS)Convert.ToInt32(oaccess);
                            // Both inhibit bits set give "noAccess"; the combined flag must be
                            // tested first because it also contains each single bit. A status
                            // with neither bit gives "readWrite".
                            if ((status & tagPARAM_STATUS.PARAM_STATUS_WRITEINHIBIT_READINHIBIT) == tagPARAM_STATUS.PARAM_STATUS_WRITEINHIBIT_READINHIBIT)
                            {
                                temp = Literal.AccessNoAccess;
                            }
                            else if ((status & tagPARAM_STATUS.PARAM_STATUS_WRITEINHIBIT) == tagPARAM_STATUS.PARAM_STATUS_WRITEINHIBIT)
                            {
                                temp = Literal.AccessRead;
                            }
                            else if ((status & tagPARAM_STATUS.PARAM_STATUS_READINHIBIT) == tagPARAM_STATUS.PARAM_STATUS_READINHIBIT)
                            {
                                temp = Literal.AccessWrite;
                            }
                            else
                            {
                                temp = Literal.AccessReadWrite;
                            }
                        }
                    }
                }

                // Both a missing access attribute and a missing status end here. access is then
                // null, except in the case where access was 0, which never gets here.
                if (oaccess == null)
                {
                    result = new ErrorItem("GetAccess: No object returned");
                }
                access = temp;
            }
            return result;
        }

        /// <summary>
        /// Returns the DTM's description text. A missing value or a non-string gives an error, and
        /// description stays null.
        /// </summary>
        public ErrorItem GetDescription(int parameterHandle, out string description)
        {
            string result = null;
            ErrorItem resultErr = null;

            object odescription = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskDescription);
            if (odescription != null)
            {
                if (odescription is string)
                {
                    result = (string)odescription;
                }
                else
                {
                    resultErr = new ErrorItem("Type mismatch: expected:System.String delivered: " + odescription.GetType().ToString());
                }
            }
            else
            {
                resultErr = new ErrorItem("GetDescription: No object returned");
            }

            description = result;

            return resultErr;
        }

        /// <summary>
        /// Same pattern as GetDescription, using the label attribute.
        /// </summary>
        public ErrorItem GetLabel(int parameterHandle, out string label)
        {
            string result = null;
            ErrorItem resultErr = null;

            object olabel = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskLabel);
            if (olabel != null)
            {
                if (olabel is string)
                {
                    result = (string)olabel;
                }
                else
                {
                    resultErr = new ErrorItem("Type mismatch: expected:System.String delivered: " + olabel.GetType().ToString());
                }
            }
            else
            {
                resultErr = new ErrorItem("No object returned");
            }

            label = result;

            return resultErr;
        }

        /// <summary>
        /// Returns "1" for every handle with no error; the DTM is not asked.
        /// </summary>
        public ErrorItem GetMultiplier(int parameterHandle, out string multiplier)
        {
            multiplier = "1";
            return null;
        }

        /// <summary>
        /// Returns "0" for every handle with no error; the DTM is not asked.
        /// </summary>
        public ErrorItem GetOffset(int parameterHandle, out string offset)
        {
            offset = "0";
            return null;
        }

        public ErrorItem GetPersistent(int parameterHandle, out string persistent)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ErrorItem GetPropertyList(int parameterHandle, out string[] propertyList)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the value of the specified property.
        /// </summary>
        public ErrorItem GetPropertyValue(int parameterHandle, ParameterProperty propertyType, out string propertyValue)
        {
            return GetPropertyValue(parameterHandle, propertyType.ToString(), out propertyValue);
        }

        /// <summary>
        /// Returns the value of the specified property.
        /// </summary>
        public ErrorItem GetPropertyValue(int parameterHandle, string name, out string propertyValue)
        {
            // Only the names handled below are supported. Any other name gets an error item, and
            // propertyValue is null whenever no value was found.
            string tempPropertyValue = null;
            ErrorItem error = null;
            
            switch (name)
            {
                // "step" is never available; an NA-level item marks an absent property rather
                // than a failure.
                case "step": 
                    {
                        error = new ErrorItem(ErrorItem.Level.NA);
                        break;
                    }

                // The properties attribute holds private-properties XML. For example,
                // <PrivateProperties><Property name="UnitScaling" value="2"/></PrivateProperties>
                // yields "2".
                case "unitScaling":
                    {
                        object ounitScaling = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskProperties);
                        if (ounitScaling != null)
                        {
                            if (ounitScaling is string)
                            {
                                string strProperty = (string)ounitScaling;
                                // An empty property string, or XML without a matching UnitScaling
                                // entry, ends as an NA-level item, not an error.
                                if (strProperty.Length > 0)
                                {
                                    XmlDocument stringToXml = new XmlDocument();
                                    // With no resolver, external DTDs and entities are not fetched
                                    // while loading the string.
                                    stringToXml.XmlResolver = null;
                                    try
                                    {
                                        stringToXml.LoadXml(strProperty);
                                        XmlNode nodeRootElement = stringToXml.SelectSingleNode("/PrivateProperties");
                                        if (nodeRootElement != null)
                                        {
                                            XmlNodeList xmlnl = nodeRootElement.ChildNodes;
                                            foreach (XmlNode xmlnode in xmlnl)
                                            {
                                                // A Property child without a name attribute throws
                                                // NullReferenceException. The empty catch below
                                                // swallows it, so the search ends there.
                                                if (xmlnode.Name.Equals("Property") && xmlnode.Attributes["name"].Value.Equals("UnitScaling"))
                                                {
                                                    tempPropertyValue = xmlnode.Attributes["value"].Value;
                                                    break;
                                                }
                                            }
                                        }

                                    }
                                    catch { };
                                }
                            }
                            else
                            {
                                error = new ErrorItem("Type mismatch: expected:System.String delivered: " + ounitScaling.GetType().ToString());
                            }
                        }
                        // This check runs on every path, so any path that found no value ends with
                        // an NA-level item. That includes a null attribute and the type-mismatch
                        // branch above.
                        if (tempPropertyValue == null)
                        {
                            error = new ErrorItem(ErrorItem.Level.NA);
                        }
                        break;
                    }

                case "unit":
                    {
                        // Returns the unit text as the DTM gives it. A missing or non-string value
                        // is an error, not NA.
                        object ounit = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskUnit);
                        if (ounit != null)
                        {
                            if (ounit is string)
                            {
                                tempPropertyValue = (string)ounit;
                            }
                            else
                            {
                                error = new ErrorItem("Type mismatch: expected:System.String delivered: " + ounit.GetType().ToString());
                            }
                        }
                        else
                        {
                            error = new ErrorItem("No object returned");
                        }
                        break;
                    }

                // Both limits are read even for the low limit, because some min/max pairs mean "no
                // limit" and are reported as NA.
                case "lowLimit":
                    {
                        object ominValue = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskMinValue);
                        if (ominValue != null)
                        {
                            object omaxValue = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskMaxValue);
                            if (omaxValue != null)
                            {
                                // Both values are formatted with the DDXML culture, so the
                                // comparisons below are against that culture's text.
                                string minValue = string.Format(GlobalData.DdxmlCulture, "{0}", ominValue);
                                string maxValue = string.Format(GlobalData.DdxmlCulture, "{0}", omaxValue);
                                // A min and max that are both "0" mean no range, so the result is
                                // NA.
                                if (minValue.Equals("0") && minValue.Equals(maxValue))
                                {
                                    error = new ErrorItem(ErrorItem.Level.NA);
                                }
                                else if (minValue == "-1.79769313486232E+308" && maxValue == "1.79769313486232E+308")
                                {
                                    error = new ErrorItem(ErrorItem.Level.NA);
                                }
                                else
                                {
                                    // For example, min -40 and max 125 give "-40".
                                    tempPropertyValue = minValue;
                                }
                            }
                            else
                            {
                                error = new ErrorItem("No object returned for eMaskMaxValue");
                            }
                        }
                        else
                        {
                            error = new ErrorItem("No object returned for eMaskMinValue");
                        }
                        break;
                    }

                // Mirror of lowLimit, with the two reads in the opposite order. For example, min 0
                // and max 100 give "100"; min 0 and max 0 give NA.
                case "highLimit":
                    {
                        object omaxValue = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskMaxValue);
                        if (omaxValue != null)
                        {
                            object ominValue = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskMinValue);
                            if (ominValue != null)
                            {
                                string minValue = string.Format(GlobalData.DdxmlCulture, "{0}", ominValue);
                                string maxValue = string.Format(GlobalData.DdxmlCulture, "{0}", omaxValue);
                                if (maxValue.Equals("0") && maxValue.Equals(minValue))
                                {
                                    error = new ErrorItem(ErrorItem.Level.NA);
                                }
                                else if (minValue == "-1.79769313486232E+308" && maxValue == "1.79769313486232E+308")
                                {
                                    error = new ErrorItem(ErrorItem.Level.NA);
                                }
                                else
                                {
                                    tempPropertyValue = maxValue;
                                }
                            }
                            else
                            {
                                error = new ErrorItem("No object returned for eMaskMinValue");
                            }
                        }
                        else
                        {
                            error = new ErrorItem("No object returned for eMaskMaxValue");
                        }
                        break;
                    }
                default:
                    error = new ErrorItem("TODO: Property not implemented");
                    break;
            }
            propertyValue = tempPropertyValue;

            return error;
        }
        #endregion

        #region IParameterType Members
        
        /// <summary>
        /// Returns the DTM's TypeInformation XML for a handle. Only handles already listed by
        /// GetParameterHandleList are accepted, so before that call every handle is reported as
        /// undefined.
        /// </summary>
        public ErrorItem GetParameterDatatype(int parameterHandle, out string datatype)
        {
            string result = null;
            ErrorItem resultErr = null;

            if (IdLookupScout.ContainsKey(parameterHandle))
            {
                object odatatype = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskTypeInformation);
                if (odatatype != null)
                {
                    if (odatatype is string)
                    {
                        result = (string)odatatype;
                        // An empty string is returned as is when the flag is off. When the flag is
                        // on, it is replaced by a built simple type, or an error if none could be
                        // built.
                        if (result == string.Empty && SystemParameterForGuiEnabled)
                        {
                            result = MakeDatatypeOfInternalParameters(parameterHandle);
                            if (result == null)
                            {
                                resultErr = new ErrorItem("No datatype could be built for parameterHandle(" + parameterHandle + ")");
                            }
                        }
                    }
                    else
                    {
                        resultErr = new ErrorItem("Type mismatch: expected:System.String delivered: " + odatatype.GetType().ToString());
                    }
                }
                else
                {
                    resultErr = new ErrorItem("No object returned");
                }
            }
            else
            {
                resultErr = ParameterHandleUndefinedError(parameterHandle);
            }

            datatype = result;
            return resultErr;
        }

        /// <summary>
        /// Handle-to-XML cache filled only by MakeDatatypeOfInternalParameters and never cleared. A
        /// handle's built type therefore stays fixed to the value it had on first request.
        /// </summary>
        Dictionary<int, string> internalParameterLookup = new Dictionary<int, string>();

        /// <summary>
        /// Builds and caches a simple TypeInformation element from the runtime type of the current
        /// value. A result is cached only when both the value and the unique id could be read and
        /// the value is a byte, int or string; otherwise null is returned and the next call tries
        /// again.
        /// </summary>
        private string MakeDatatypeOfInternalParameters(int parameterHandle)
        {
            string result = null;
            if (IdLookupScout.ContainsKey(parameterHandle))
            {
                if (!internalParameterLookup.ContainsKey(parameterHandle))
                {
                    // first request for parameterHandle: fill cache
                    // 1. retrieve actual value of parameter
                    object value;
                    // Reads the value through the handler's non-blocking GetParameterValue. A
                    // failure here builds nothing and caches nothing.
                    ErrorItem err = GetParameterValue(parameterHandle, out value);
                    if (err == null)
                    {
                        // 2. retrieve UniqueId for name attribute
                        string uniqueId;
                        // May fill the unique-id caches as a side effect if they are missing.
                        err = GetUniqueId(parameterHandle, out uniqueId);
                        if (err == null)
                        {
                            string vt;
                            string iec;
                            int bitLength;

                            // 3. check conditions
                            if (value is byte)
                            {
                                // Only exact runtime types match. A boxed short or long, for
                                // example, falls to the last branch.
                                vt = Literal.LiteralVt_Ui1;
                                iec = Literal.USINT;
                                bitLength = 8;
                            }
                            else if (value is int)
                            {
                                vt = Literal.LiteralVt_I4;
                                iec = Literal.DINT;
                                bitLength = 32;
                            }
                            else if (value is string)
                            {
                                string s = (string)value;
                                vt = Literal.LiteralVt_Bstr;
                                iec = Literal.WSTRING;
                                // Each character counts 16 bits plus one terminating character:
                                // "abc" gives 16 * (3 + 1) = 64. Because the result is cached, a
                                // later, longer string keeps 64.
                                bitLength = 16 * (s.Length+1);
                            }
                            else
                            {
                                // No simple type is known for this value: nothing is built or cached.
                                vt = null;
                                iec = null;
                                bitLength = 0;
                            }

                            // 4. build typeInfo into cached lookup
                            if (vt != null)
                            {
                                // the _Id suffix is for communication with the DDXML, because parameter names are used twice
                                string format = "<TypeInformation><Simple name=\"{0}\" type=\"{1}\" iecType=\"{2}\" bitPosition=\"0\" bitLength=\"{3}\"/></TypeInformation>";
                                // For an int value of a parameter whose unique id is "Temp_Id",
                                // this gives a Simple element named "Temp_Id" with the Vt_I4 and
                                // DINT literals, bitPosition "0" and bitLength "32".
                                result = string.Format(format, uniqueId, vt, iec, bitLength);
                                internalParameterLookup.Add(parameterHandle, result);
                            }
                        }
                    }
                }
                else
                {
                    // Later calls return the cached string without reading the value again.
                    result = internalParameterLookup[parameterHandle];
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the parameter's variable kind from the nested private properties and normalizes it
        /// to one of three Literal constants.
        /// </summary>
        public ErrorItem GetParameterVarType(int parameterHandle, out string varType)
        {
            varType = null;

            string vt = null;
            ErrorItem resultErr = null;
            object opp = ParameterInfo.GetParameterAttribute(parameterHandle, tagPARAMINFO_MASK.eMaskProperties);
            if (opp != null)
            {
                if (opp is string)
                {
                    string ppstring = (string)opp;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    try
                    {
                        xmlDoc.LoadXml(ppstring);
                        // The path needs a PrivateProperties root holding a Property named
                        // "PrivateProperties", which in turn holds a Property named "varType".
                        XmlNode xmlNode_Root = xmlDoc.SelectSingleNode("/PrivateProperties/Property[@name='PrivateProperties']");
                        if (xmlNode_Root != null)
                        {
                            XmlNode xmlNodeVarType = xmlNode_Root.SelectSingleNode("Property[@name='varType']");
                            if (xmlNodeVarType != null)
                            {
                                // A varType node without a value attribute throws
                                // NullReferenceException, which the catch below turns into an
                                // error carrying its message.
                                vt = xmlNodeVarType.Attributes["value"].Value;
                            }
                        }
                        if (vt == null)
                        {
                            resultErr = new ErrorItem("varType not found in PrivateProperties");
                        }
                    }
                    catch (Exception e)
                    {
                        resultErr = new ErrorItem(e.Message);
                    }
                }
                else
                {
                    resultErr = new ErrorItem("Type mismatch: expected:System.String delivered: " + opp.GetType().ToString());
                }
            }
            else
            {
                resultErr = new ErrorItem("No object returned");
            }

            // The switch runs only when no error was found, and then vt is never null.
            if (resultErr == null)
            {
                // Both the short DTM spellings such as "configVar" and the Literal spellings are
                // accepted, and both give the Literal constant. Any other text is an error, and
                // varType stays null.
                switch (vt){
                    case "configVar":
                    case Literal.ConfigVars:
                        varType = Literal.ConfigVars;
                        break;

                    case "inputVar":
                    case Literal.InputVars:
                        varType = Literal.InputVars;
                        break;

                    case "outputVar":
                    case Literal.OutputVars:
                        varType = Literal.OutputVars;
                        break;
                    default:
                        resultErr = new ErrorItem("Unexpected varType: " + vt);
                        break;
                }
            }
            return resultErr;
        }

        #endregion

        #region IParameterValue Members

        /// <summary>
        /// Returns the value the handler currently holds, without a device read. A null value is an
        /// error but is still passed out.
        /// </summary>
        public ErrorItem GetParameterValue(int parameterHandle, out object rawValue)
        {
            ErrorItem result = null;
            object value = ParameterHandler4.GetParameterValue((uint)parameterHandle);
            if (value == null)
            {
                result = new ErrorItem("No object returned");
            }
            rawValue = value;
            return result;
        }

        /// <summary>
        /// Reads each handle in order and stops at the first failure. That error's Tag holds the
        /// failing handle. For {4, 9, 12} with 9 failing, values[0] is set, values[1] and values[2]
        /// stay null, and Tag is 9. An empty array gives an empty result and a null error.
        /// </summary>
        public ErrorItem GetParameterValues(int[] parameterHandles, out object[] rawValues)
        {
            ErrorItem result = null;
            object[] values = new object[parameterHandles.Length];

            for (int i = 0; i < parameterHandles.Length; i++)
            {
                result = GetParameterValue(parameterHandles[i], out values[i]);

                if ((bool)result)
                {
                    result.Tag = parameterHandles[i];
                    break;
                }
            }

            rawValues = values;

            return result;
        }

        /// <summary>
        /// Always returns null. Whatever the handler throws reaches the caller unchanged.
        /// </summary>
        public ErrorItem SetParameterValue(int parameterHandle, object rawValue)
        {
            ParameterHandler4.SetParameterValue(parameterHandle, rawValue);
            return null;
        }

        /// <summary>
        /// Writes pair by pair with no error collection. A rawValues array shorter than
        /// parameterHandles throws IndexOutOfRangeException after the earlier values have been set.
        /// </summary>
        public ErrorItem SetParameterValues(int[] parameterHandles, object[] rawValues)
        {
            for (int i = 0; i < parameterHandles.Length; i++)
            {
                SetParameterValue(parameterHandles[i], rawValues[i]);
            }
            return null;
        }

        #endregion

        #region IErrorOutput Members

        /// <summary>
        /// Shows a message through the DTM's container interface. The button and icon codes are
        /// added into one flag word; for example OK (0) plus Error (16) gives 16. Returns 0 without
        /// showing anything when the Dtm is null or lacks that interface.
        /// </summary>
        public int ErrorOutput(string message, string caption, int buttons, int icon)
        {
            IisFdtActiveXContainer actContainer = this.Dtm as IisFdtActiveXContainer;
            if (actContainer != null)
            {
                return actContainer.UserMessage(message, caption, (uint)(buttons + icon));
            }
            return 0;
        }

        public void ErrorOutput(ErrorItem error)
        {
            // Only an OK button is ever offered. Levels other than Warning, Error and Information get no
            // icon.
            int buttons = (int)MessageBoxButtons.OK;
            int icon = 0;
            // The MessageBoxIcon values are the Win32 message-box icon flags, so they combine with
            // the button code by addition.
            switch (error.ErrorLevel)
            {
                case ErrorItem.Level.Warning:
                    icon = (int)MessageBoxIcon.Warning;
                    break;
                case ErrorItem.Level.Error:
                    icon = (int)MessageBoxIcon.Error;
                    break;
                case ErrorItem.Level.Information:
                    icon = (int)MessageBoxIcon.Information;
                    break;
            }

            ErrorOutput(error.Message, error.Caption, buttons, icon);
        }

        #endregion

        #region IComplexDatatype Members

        /// <summary>
        /// Resolves a handle through its DDXML id, then through the design information's own
        /// handle, and asks the design information for the nested type.
        /// </summary>
        public ErrorItem GetNestedComplexDatatype(int parameterHandle, string datatypeID, out DatatypeDescriptor datatypeDescriptor)
        {
            ErrorItem error = null;
            datatypeDescriptor = null;

            if (_directDesignInformation != null)
            {
                string idStringDDXML;

                // The returned error is not checked; only a null id counts. That id is null until
                // GetParameterHandle has run for this parameter.
                GetDdxmlUniqueId(parameterHandle, out idStringDDXML);
                if (idStringDDXML != null)
                {
                    int parameterTemplateHandle;
                    // The error from this call is ignored too, and the template handle is passed
                    // on as the call set it.
                    _directDesignInformation.GetParameterHandle(idStringDDXML, out parameterTemplateHandle);

                    error = _directDesignInformation.GetNestedComplexDatatype(parameterTemplateHandle, datatypeID, out datatypeDescriptor);
                }
                else
                {
                    error = new ErrorItem("DDXML id not found for handle="+parameterHandle); 
                }
            }
            else
            {
                error = new ErrorItem("GetNestedComplexDatatype is not supported for Runtime");
            }
            return error;
        }

        /// <summary>
        /// Converts the given xml string into the plain string datatype.
        /// Additional informations on the length of simple datatypes are returned.
        /// </summary>
        /// <param name="datatypeXml">A string containing the xml definition of a datatype.</param>
        /// <param name="datatype">A string in which the plain datatype is returned.</param>
        /// <param name="isSimple">True if the datatype is a simple type.</param>
        /// <param name="bitLength">The length of the datatype in bits, if it is a simple type.</param>
        /// <returns>An error, if the xml was not correct.</returns>
        private ErrorItem ConvertDatatypeXmlToPlainString(string datatypeXml, out string datatype, out bool isSimple, out int bitLength)
        {
            XmlNode xmlNode = null;
            isSimple = false;
            bitLength = 0;
            ErrorItem error = null;
            datatype = "";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                // Only XmlException is caught. A missing attribute, a non-numeric bitLength, or
                // XML with neither node throws another exception that reaches the caller.
                doc.LoadXml(datatypeXml);
                xmlNode = doc.SelectSingleNode(Literal.TypeInformationSimple);

                if (xmlNode != null)
                {
                    isSimple = true;
                    datatype = xmlNode.Attributes[Literal.IecType].InnerText;
                    bitLength = Int32.Parse(xmlNode.Attributes["bitLength"].InnerText);
                }
                else
                {
                    xmlNode = doc.SelectSingleNode(Literal.TypeInformation);
                    XmlNodeList nodeList = xmlNode.ChildNodes;

                    if (nodeList.Count > 0)
                    {
                        // A first child whose lower-cased name is none of the Array, Struct, Enum
                        // or Derived literals leaves datatype empty and isSimple false, with no
                        // error.
                        string temp = nodeList[0].Name.ToLower();

                        switch (temp)
                        {
                            case Literal.Array:
                            case Literal.Struct:
                            case Literal.Enum:
                            case Literal.Derived:
                                datatype = temp;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                datatype = "";
                error = new ErrorItem("The datatype of the parameter is invalid.\n" + e.Message);
            }

            return error;
        }

        /// <summary>
        /// Without design information, only simple types are described, from the DTM's own
        /// TypeInformation. With design information, the query goes straight to it through the
        /// DDXML id.
        /// </summary>
        public ErrorItem GetParameterComplexDatatype(int parameterHandle, out DatatypeDescriptor datatypeDescriptor)
        {
            ErrorItem error = null;
            datatypeDescriptor = null;

            if (_directDesignInformation == null)
            {
                string datatype;
                error = this.GetParameterDatatype(parameterHandle, out datatype);
                if (error == null)
                {
                    string plainDatatype;
                    bool isSimple;
                    int bitLength;
                    error = this.ConvertDatatypeXmlToPlainString(datatype, out plainDatatype, out isSimple, out bitLength);
                    if (error == null)
                    {
                        if (isSimple)
                        {
                            // Built only to read the type's BitSize for the division below. A
                            // BitSize of 0 throws DivideByZeroException.
                            DatatypeDescriptorSimple datatypeDescriptorSimple = new DatatypeDescriptorSimple(plainDatatype, null);
                            // The size multiplier is the bit length divided by the type's bit
                            // size, for example 64 / 16 = "4"; for a single element of a 32-bit
                            // type it is "1".
                            string sizeMultiplier = (bitLength / datatypeDescriptorSimple.BitSize).ToString();
                            // The division truncates: 40 bits of a 16-bit type give "2".
                            datatypeDescriptor = new DatatypeDescriptorSimple(plainDatatype, sizeMultiplier);
                        }
                    }
                }
            }

            // Reached when design information exists, or when the runtime type was valid but not
            // simple. Without design information, that second case ends in the "not supported"
            // error.
            if (error == null && datatypeDescriptor == null)
            {
                if (_directDesignInformation != null)
                {
                    string idStringDDXML;

                    GetDdxmlUniqueId(parameterHandle, out idStringDDXML);
                    if (idStringDDXML != null)
                    {
                        int parameterTemplateHandle;
                        // As in GetNestedComplexDatatype, the error from this handle lookup is
                        // ignored.
                        _directDesignInformation.GetParameterHandle(idStringDDXML, out parameterTemplateHandle);
                        error = _directDesignInformation.GetParameterComplexDatatype(parameterTemplateHandle, out datatypeDescriptor);
                    }
                    else
                    {
                        error = new ErrorItem("DDXML id not found for handle=" + parameterHandle);
                    }
                }
                else
                {
                    error = new ErrorItem("GetParameterComplexDatatype is not supported for Runtime");
                }
            }
            return error;
        }

        /// <summary>
        /// Available only with design information, where it resolves the handle through its DDXML
        /// id. Without it, the result is always the "not supported for Runtime" error.
        /// </summary>
        public ErrorItem GetDatatypeSimplified(int parameterHandle, out string datatype, out bool isSimple)
        {
            ErrorItem error = null;
            isSimple = false;
            datatype = null;

            if (_directDesignInformation != null)
            {
                string idStringDDXML;

                GetDdxmlUniqueId(parameterHandle, out idStringDDXML);
                if (idStringDDXML != null)
                {
                    int parameterTemplateHandle;
                    _directDesignInformation.GetParameterHandle(idStringDDXML, out parameterTemplateHandle);

                    error = _directDesignInformation.GetDatatypeSimplified(parameterTemplateHandle, out datatype, out isSimple);
                }
                else
                {
                    error = new ErrorItem("DDXML id not found for handle=" + parameterHandle);
                }
            }
            else
            {
                error = new ErrorItem("GetDatatypeSimplified is not supported for Runtime");
            }
            return error;
        }
        #endregion

        #region IParametergroupInfo Members


        /// <summary>
        /// Provides the user visible description for the specified parametergroup
        /// </summary>
        /// <param name="parametergroupUniqueId">Unique unit id of a parametergroup as defined in the DDXML</param>
        /// <param name="description">A string containing the description</param>
        public ErrorItem GetDescription(string parametergroupUniqueId, out string description)
        {
            ErrorItem error = null;
            description = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetDescription(parametergroupUniqueId, out description);
            }
            else
            {
                error = new ErrorItem("IParametergroupInfo.GetDescription is not supported for Runtime");
            }

            return error;
        }

        /// <summary>
        /// Provides the the kind of access for the specified parametergroup
        /// </summary>
        /// <param name="parametergroupUniqueId">Unique unit id of a parametergroup as defined in the DDXML</param>
        /// <param name="kindOfAccess">A string containing the kind of access.</param>
        public ErrorItem GetKindOfAccess(string parametergroupUniqueId, out string kindOfAccess)
        {
            ErrorItem error = null;
            kindOfAccess = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetKindOfAccess(parametergroupUniqueId, out kindOfAccess);
            }
            else
            {
                error = new ErrorItem("IParametergroupInfo.GetKindOfAccess is not supported for Runtime");
            }

            return error;
        }

        /// <summary>
        /// Provides the user visible label. This label should be used in the GUI.
        /// </summary>
        /// <param name="parametergroupUniqueId">Unique unit id of a parametergroup as defined in the DDXML</param>
        /// <param name="label">A string containing the user visible label</param>
        public ErrorItem GetLabel(string parametergroupUniqueId, out string label)
        {
            ErrorItem error = null;
            label = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetLabel(parametergroupUniqueId, out label);
            }
            else
            {
                error = new ErrorItem("IParametergroupInfo.GetLabel is not supported for Runtime");
            }

            return error;
        }

        /// <summary>
        /// Provides a list of parameters that belong to the specified parametergroup.
        /// </summary>
        public ErrorItem GetParameterList(string parametergroupUniqueId, out string[] parameterList)
        {
            ErrorItem error = null;
            parameterList = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetParameterList(parametergroupUniqueId, out parameterList);
            }
            else
            {
                error = new ErrorItem("IParametergroupInfo.GetParameterList is not supported for Runtime");
            }

            return error;
        }

        /// <summary>
        /// Provides a list of sub-parametergroups that belong to the specified parametergroup.
        /// </summary>
        public ErrorItem GetParametergroupList(string parametergroupUniqueId, out string[] parametergroupList)
        {
            ErrorItem error = null;
            parametergroupList = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetParametergroupList(parametergroupUniqueId, out parametergroupList);
            }
            else
            {
                error = new ErrorItem("IParametergroupInfo.GetParametergroupList is not supported for Runtime");
            }

            return error;
        }

        /// <summary>
        /// Passes the struct element's label request on to the design information when it exists.
        /// </summary>
        public ErrorItem GetLabel(DatatypeDescriptorStruct dts, string elementName, out string label)
        {
            ErrorItem error = null;
            label = null;

            if (_directDesignInformation != null)
            {
                error = _directDesignInformation.GetLabel(dts, elementName, out label);
            }
            else
            {
                error = new ErrorItem("GetNestedComplexDatatype is not supported for Runtime");
            }
            return error;
        }

        /// <summary>
        /// Null when ExtraInitialization found no XML file.
        /// </summary>
        public IDesigntime GetDesigntimeInterfaceFromRuntime()
        {
            return _directDesignInformation;
        }

        #region IParameterMonitoring Members

        /// <summary>
        /// One entry per monitored handle. Each stored MonitoringValue is created here rather than
        /// taken from the caller.
        /// </summary>
        private Dictionary<int, MonitoringValue> monitoringDictionary = new Dictionary<int, MonitoringValue>();

        /// <summary>
        /// Returns a new array on each read, in the dictionary's order. The elements are the stored
        /// objects themselves.
        /// </summary>
        public MonitoringValue[] MonitoringValues
        {
            get
            {
                MonitoringValue[] result = new MonitoringValue[monitoringDictionary.Count];
                monitoringDictionary.Values.CopyTo(result, 0);
                return result;
            }
        }


        /// <summary>
        /// Sends the start message while any handle is monitored and the end message once none are.
        /// It runs after each change, so a start message may be sent again while monitoring is
        /// already running.
        /// </summary>
        private void UpdateInternal()
        {
            // A direct cast, so a Dtm without IisFdtDtmEvents throws InvalidCastException here.
            IisFdtDtmEvents dtmEvents = (IisFdtDtmEvents)Dtm;
            uint message;

            if (monitoringDictionary.Count > 0)
            {
                message = (uint)DtmEvents_EventIdEnum.tagEventId_StartMonitoring;
                dtmEvents.DtmMessage(message, InvokeId);
            }
            else
            {
                message = (uint)DtmEvents_EventIdEnum.tagEventId_EndMonitoring;
                dtmEvents.DtmMessage(message, InvokeId);
            }
        }

        /// <summary>
        /// Returns whether the dictionary changed. For a known handle, a zero refresh time removes
        /// it and a different time updates it. An unknown handle is added whatever its refresh
        /// time.
        /// </summary>
        private bool AddMonitoringInternal(int parameterHandle, TimeSpan refreshTime)
        {
            bool changed = false;
            if (monitoringDictionary.ContainsKey(parameterHandle))
            {
                if (refreshTime == TimeSpan.Zero)
                {
                    changed = true;
                    monitoringDictionary.Remove(parameterHandle);
                }
                else if(monitoringDictionary[parameterHandle].refreshTime != refreshTime)
                {
                    changed = true;
                    // MonitoringValue must be a reference type for this assignment through the
                    // indexer to compile, so the stored object itself is updated.
                    monitoringDictionary[parameterHandle].refreshTime = refreshTime;
                }
            }
            else
            {
                changed = true;
                monitoringDictionary.Add(parameterHandle, new MonitoringValue(parameterHandle, refreshTime));
            }
            return changed;
        }

        /// <summary>
        /// Applies a batch and notifies the DTM at most once. With three values of which one
        /// changes, exactly one message is sent. A null array throws NullReferenceException.
        /// </summary>
        public void AddMonitoring(MonitoringValue[] monitoringValues)
        {
            bool changed = false;
            foreach (MonitoringValue monitoringValue in monitoringValues)
            {
                bool tempChanged = AddMonitoringInternal(monitoringValue.parameterHandle, monitoringValue.refreshTime);
                if (tempChanged)
                {
                    changed = true;
                }
            }
            

            if (changed)
            {
                UpdateInternal();
            }
        }

        /// <summary>
        /// Notifies the DTM only if something was removed, and then the message is always the end
        /// message.
        /// </summary>
        public void ClearMonitoring()
        {
            if (monitoringDictionary.Count > 0)
            {
                monitoringDictionary.Clear();
                UpdateInternal();
            }
        }


        /// <summary>
        /// Cancels the monitoring for the specified parameter.
        /// </summary>
        public void ReleaseMonitoring(int parameterHandle)
        {
            if (monitoringDictionary.ContainsKey(parameterHandle))
            {
                monitoringDictionary.Remove(parameterHandle);
                UpdateInternal();
            }
        }

        /// <summary>
        /// Updates the monitoring information for the specified parameter.
        /// </summary>
        public void UpdateMonitoring(int parameterHandle, TimeSpan refreshTime)
        {
            AddMonitoringInternal(parameterHandle, refreshTime);
            UpdateInternal();
        }

        #endregion
        #endregion
    }
}
