using System;
using System.Globalization;

using EvteDor;
using JaldeMex.DtmGuiLibrary;
using Stubs;

namespace Example
{
    /// <summary>
    /// Does a device driver's part, and no more:
    ///   Example.exe password [ds] create | change STORED | validate STORED | remove STORED | device
    ///   Example.exe runtime PATH.dll   (PATH.xml is the design file)
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Exactly two arguments are needed here; any extra ones fall through to the usage
            // text.
            if (args.Length == 2 && args[0] == "runtime")
            {
                return Runtime(args[1]);
            }
            // Length greater than 1 guarantees that args[1] exists for the ds check in Password.
            if (args.Length > 1 && args[0] == "password" && Password(args))
            {
                return 0;
            }
            Console.WriteLine("usage: Example.exe password [ds] create|change STORED|validate STORED|remove STORED|device");
            Console.WriteLine("       Example.exe runtime PATH.dll");
            return 1;
        }

        private static bool Password(string[] args)
        {
            // Example: "password ds change 123" gives ds true, job "change" and stored "123";
            // "password create" gives ds false and job "create".
            bool ds = args[1] == "ds";
            int i = ds ? 2 : 1;
            string job = args.Length > i ? args[i] : null;
            string stored = args.Length > i + 1 ? args[i + 1] : null;
            IPasswordManagement manager = ds ? (IPasswordManagement)new DSPasswordManager() : new PasswordManager();
            string password = null;
            // create and device need no stored password, so they are handled before the stored
            // check.
            if (job == "create")
            {
                // password starts null, and what the manager passed back through ref is printed
                // when the call returns true.
                Console.WriteLine(manager.CreatePassword(ref password) ? password : "cancelled");
            }
            else if (job == "device")
            {
                // The ?? makes a null result print as the word null.
                Console.WriteLine(manager.DevicePassword() ?? "null");
            }
            else if (stored == null)
            {
                return false;
            }
            else if (job == "change")
            {
                Console.WriteLine(manager.ChangePassword(stored, ref password) ? password : "cancelled");
            }
            else if (job == "validate")
            {
                // The status is printed both by enum name and by number.
                int status = (int)manager.ValidatePassword(stored);
                Console.WriteLine("{0} ({1})", (DownloadStatus)status, status);
            }
            else if (job == "remove")
            {
                Console.WriteLine(manager.RemovePassword(stored));
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The parameters of the example's device as its driver holds them; example/Device.xml
        /// describes them under the ids without "_Id".
        /// </summary>
        public static void AddDeviceParameters(StandInDtm dtm)
        {
            // Each CachedValue has the CLR type that matches its TypeInformation; here a 16-bit
            // unsigned value stands for the UINT entry.
            dtm.Parameters.Add(new StandInParameter { Handle = 1, UniqueId = "Speed_Id", Label = "Speed", CachedValue = (ushort)1500,
                TypeInformation = "<TypeInformation><Simple name=\"Speed\" type=\"VT_UI2\" iecType=\"UINT\" bitPosition=\"0\" bitLength=\"16\"/></TypeInformation>" });
            dtm.Parameters.Add(new StandInParameter { Handle = 2, UniqueId = "Mode_Id", Label = "Mode", CachedValue = (byte)1,
                TypeInformation = "<TypeInformation><Enum name=\"Mode\"/></TypeInformation>" });
            dtm.Parameters.Add(new StandInParameter { Handle = 3, UniqueId = "Position", Label = "Position", CachedValue = new byte[] { 0, 42, 0, 0, 0, 100 },
                TypeInformation = "<TypeInformation><Struct name=\"Position\"/></TypeInformation>" });
            dtm.Parameters.Add(new StandInParameter { Handle = 4, UniqueId = "Serial_Id", Label = "Serial number", CachedValue = new byte[] { 1, 2, 3, 4 },
                TypeInformation = "<TypeInformation><Array name=\"Serial\"/></TypeInformation>" });
            dtm.Parameters.Add(new StandInParameter { Handle = 5, UniqueId = "Tag_Id", Label = "Tag", CachedValue = "Pump 7",
                TypeInformation = "<TypeInformation><Derived name=\"Tag\"/></TypeInformation>" });
            foreach (StandInParameter p in dtm.Parameters)
            {
                // Device and cached values start equal; for byte arrays, both properties refer to
                // the same array.
                p.DeviceValue = p.CachedValue;
            }
        }

        /// <summary>
        /// Creates RuntimeWrapper as a driver does before it hands it to its GUI.
        /// </summary>
        public static RuntimeWrapper CreateRuntime(StandInDtm dtm, string dtmFullPath)
        {
            RuntimeWrapper runtime = new RuntimeWrapper();
            runtime.Dtm = dtm;
            runtime.FdtContainer = new StandInFdtContainer();
            runtime.InvokeId = "example-gui-1";
            runtime.FunctionCall = "Parameterize";
            // The four properties are assigned first, then ExtraInitialization gets the driver
            // path, the caller name and the same function name as FunctionCall.
            runtime.ExtraInitialization(dtmFullPath, "Example.exe", "Parameterize");
            return runtime;
        }

        private static int Runtime(string dtmFullPath)
        {
            StandInDtm dtm = new StandInDtm();
            AddDeviceParameters(dtm);
            RuntimeWrapper runtime = CreateRuntime(dtm, dtmFullPath);
            // The walk starts at the group id "root", and its result becomes the exit code.
            return PrintGroups(runtime, "root", "") ? 0 : 1;
        }

        private static bool PrintGroups(RuntimeWrapper runtime, string groupId, string indent)
        {
            string[] groups;
            ErrorItem error = runtime.GetParametergroupList(groupId, out groups);
            // Only a failure to list groups stops the walk; label and parameter-list errors for a
            // group are ignored.
            if (error)
            {
                Console.WriteLine(indent + "error: " + error.Message);
                return false;
            }
            foreach (string group in groups)
            {
                string label;
                string[] parameters;
                runtime.GetLabel(group, out label);
                Console.WriteLine(indent + label);
                runtime.GetParameterList(group, out parameters);
                foreach (string parameterId in parameters)
                {
                    int handle;
                    object value;
                    string datatype;
                    bool isSimple;
                    // All four calls always run, left to right, and their errors are added into
                    // one.
                    error = runtime.GetParameterHandle(parameterId, out handle) + runtime.GetLabel(handle, out label)
                        + runtime.GetParameterValue(handle, out value) + runtime.GetDatatypeSimplified(handle, out datatype, out isSimple);
                    // Byte arrays print as hyphen-separated hex pairs, so {1, 2, 3, 4} becomes
                    // "01-02-03-04"; other values use the invariant culture, so 1500 prints
                    // without a group separator.
                    string text = value is byte[] ? BitConverter.ToString((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture);
                    // The two formats pick different indexes from the same argument list: an error
                    // line shows the parameter id and the message, and a good line shows the
                    // handle, label, value text and datatype.
                    Console.WriteLine(error ? "{0}  {1}: error: {5}" : "{0}  {2} {3} = {4} ({6})", indent, parameterId, handle, label, text, error ? error.Message : null, datatype);
                }
                // Each level indents by two more spaces, and a failure anywhere below returns
                // false up the chain, ending the whole walk.
                if (!PrintGroups(runtime, group, indent + "  "))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
