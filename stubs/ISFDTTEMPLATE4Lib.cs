// Stand-in for the driver's COM type library ISFDTTEMPLATE4Lib, which cannot be had here. It holds
// the members that RuntimeWrapper calls, with the argument types of its calls: a handle passed as
// int in some calls and as uint in others reaches GetParameterAttribute as a VARIANT (object).
namespace ISFDTTEMPLATE4Lib
{
    /// <summary>
    /// Attributes that GetParameterAttribute can be asked for.
    /// </summary>
    public enum tagPARAMINFO_MASK
    {
        eMaskUniqueId = 0x1,
        eMaskLabel = 0x2,
        eMaskDescription = 0x4,
        eMaskAccess = 0x8,
        eMaskParameterStatus = 0x10,
        eMaskTypeInformation = 0x20,
        eMaskProperties = 0x40,
        eMaskUnit = 0x80,
        eMaskMinValue = 0x100,
        eMaskMaxValue = 0x200,
        eMaskValueCache = 0x400
    }

    /// <summary>
    /// Status bits of a parameter; the combined value holds both inhibit bits.
    /// </summary>
    public enum tagPARAM_STATUS
    {
        PARAM_STATUS_WRITEINHIBIT = 0x1,
        PARAM_STATUS_READINHIBIT = 0x2,
        PARAM_STATUS_WRITEINHIBIT_READINHIBIT = 0x3
    }

    /// <summary>
    /// Events that the GUI sends to the driver through IisFdtDtmEvents.DtmMessage.
    /// </summary>
    public enum DtmEvents_EventIdEnum
    {
        tagEventId_StartMonitoring = 1,
        tagEventId_EndMonitoring = 2
    }

    public interface IisFdtParameterInfo
    {
        int GetParameterCount();
        int GetParameterIdByIndex(int index);
        /// <summary>
        /// Returns null for an unknown handle or an attribute the parameter lacks.
        /// </summary>
        object GetParameterAttribute(object parameterHandle, tagPARAMINFO_MASK mask);
    }

    public interface IisFdtParameterHandler4
    {
        bool BlockingReadDeviceParameter(uint parameterHandle);
        bool BlockingWriteDeviceParameter(uint parameterHandle, object value);
        object GetParameterValue(uint parameterHandle);
        bool SetParameterValue(int parameterHandle, object value);
    }

    public interface IisFdtActiveXContainer
    {
        bool SendCloseActiveX(string invokeId);
        /// <summary>
        /// Shows a message to the user; flags holds the buttons and the icon. Returns the button
        /// pressed.
        /// </summary>
        int UserMessage(string message, string caption, uint flags);
    }

    public interface IisFdtDtmEvents
    {
        void DtmMessage(uint message, string invokeId);
    }
}
