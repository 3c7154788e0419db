// Stand-in for the device driver (DTM), a COM server in a frame application, which cannot be had
// here. It answers RuntimeWrapper's calls from an in-memory table of parameters that its user
// fills, and records what the GUI sends to the driver.
using System;
using System.Collections.Generic;

using Jigfdt.Fdt100;
using ISFDTTEMPLATE4Lib;

namespace Stubs
{
    /// <summary>
    /// One row of the stand-in driver's parameter table. A null field is an attribute the
    /// parameter lacks.
    /// </summary>
    public class StandInParameter
    {
        public int Handle;
        public string UniqueId;
        public string Label;
        public string Description;
        public uint? Access;
        public int? Status;
        public string TypeInformation;
        public string PrivateProperties;
        public string Unit;
        public object MinValue;
        public object MaxValue;
        public object CachedValue;
        public object DeviceValue;
    }

    public class StandInDtm : IDtm, IisFdtParameterInfo, IisFdtParameterHandler4, IisFdtActiveXContainer, IisFdtDtmEvents
    {
        public List<StandInParameter> Parameters = new List<StandInParameter>();

        /// <summary>
        /// The invoke ids that SendCloseActiveX was called with.
        /// </summary>
        public List<string> ClosedGuis = new List<string>();

        /// <summary>
        /// The DtmMessage events in the order they arrived.
        /// </summary>
        public List<DtmEvents_EventIdEnum> Messages = new List<DtmEvents_EventIdEnum>();

        /// <summary>
        /// The UserMessage calls as "caption|message|flags".
        /// </summary>
        public List<string> UserMessages = new List<string>();

        private StandInParameter Find(object parameterHandle)
        {
            int handle = Convert.ToInt32(parameterHandle);
            return Parameters.Find(delegate(StandInParameter p) { return p.Handle == handle; });
        }

        public int GetParameterCount()
        {
            return Parameters.Count;
        }

        public int GetParameterIdByIndex(int index)
        {
            return Parameters[index].Handle;
        }

        public object GetParameterAttribute(object parameterHandle, tagPARAMINFO_MASK mask)
        {
            StandInParameter p = Find(parameterHandle);
            if (p == null)
            {
                return null;
            }
            switch (mask)
            {
                case tagPARAMINFO_MASK.eMaskUniqueId: return p.UniqueId;
                case tagPARAMINFO_MASK.eMaskLabel: return p.Label;
                case tagPARAMINFO_MASK.eMaskDescription: return p.Description;
                case tagPARAMINFO_MASK.eMaskAccess: return p.Access;
                case tagPARAMINFO_MASK.eMaskParameterStatus: return p.Status;
                case tagPARAMINFO_MASK.eMaskTypeInformation: return p.TypeInformation;
                case tagPARAMINFO_MASK.eMaskProperties: return p.PrivateProperties;
                case tagPARAMINFO_MASK.eMaskUnit: return p.Unit;
                case tagPARAMINFO_MASK.eMaskMinValue: return p.MinValue;
                case tagPARAMINFO_MASK.eMaskMaxValue: return p.MaxValue;
                case tagPARAMINFO_MASK.eMaskValueCache: return p.CachedValue;
            }
            return null;
        }

        public bool BlockingReadDeviceParameter(uint parameterHandle)
        {
            StandInParameter p = Find(parameterHandle);
            if (p == null)
            {
                return false;
            }
            p.CachedValue = p.DeviceValue;
            return true;
        }

        public bool BlockingWriteDeviceParameter(uint parameterHandle, object value)
        {
            StandInParameter p = Find(parameterHandle);
            if (p == null)
            {
                return false;
            }
            p.DeviceValue = value;
            p.CachedValue = value;
            return true;
        }

        public object GetParameterValue(uint parameterHandle)
        {
            StandInParameter p = Find(parameterHandle);
            return p == null ? null : p.CachedValue;
        }

        public bool SetParameterValue(int parameterHandle, object value)
        {
            StandInParameter p = Find(parameterHandle);
            if (p == null)
            {
                return false;
            }
            p.CachedValue = value;
            return true;
        }

        public bool SendCloseActiveX(string invokeId)
        {
            ClosedGuis.Add(invokeId);
            return true;
        }

        public int UserMessage(string message, string caption, uint flags)
        {
            string entry = caption + "|" + message + "|" + flags;
            UserMessages.Add(entry);
            Console.WriteLine("UserMessage: " + entry);
            // The stand-in's user always answers with the OK button (IDOK).
            return 1;
        }

        public void DtmMessage(uint message, string invokeId)
        {
            Messages.Add((DtmEvents_EventIdEnum)message);
        }
    }

    /// <summary>
    /// The frame application's container of the GUI; nothing calls a member.
    /// </summary>
    public class StandInFdtContainer : IFdtContainer
    {
    }
}
