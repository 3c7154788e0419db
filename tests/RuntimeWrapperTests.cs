/*
 * Checks RuntimeWrapper as Example.Program.CreateRuntime builds it over a StandInDtm. Each call
 * returns an ErrorItem that is null on success and converts to true on failure, alongside its out
 * values. Runtime() adds the example's parameters to the test's own driver and only then creates
 * the wrapper. Parameters registered with Add before that call therefore come first in the handle
 * list. The design file is the .xml beside the given .dll path, as the broken-file theory shows.
 * None.dll gives a wrapper whose design-file features all report not supported.
 */
using System;
using System.IO;
using System.Text;

using ISFDTTEMPLATE4Lib;
using JaldeMex.DtmGuiLibrary;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RuntimeWrapper as a driver creates it and its GUI calls it: over the stand-in driver with the
    /// example's parameters, and example/Device.xml as the design file.
    /// </summary>
    public class RuntimeWrapperTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts with an empty
        /// StandInDtm.
        /// </summary>
        private readonly StandInDtm dtm = new StandInDtm();

        private RuntimeWrapper Runtime(bool designFile = true)
        {
            Example.Program.AddDeviceParameters(dtm);
            // The dll name decides which .xml the wrapper reads. Device.dll reaches the example's
            // design file copied next to the test binaries, and None.dll reaches no file.
            return Example.Program.CreateRuntime(dtm, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, designFile ? "Device.dll" : "None.dll"));
        }

        /// <summary>
        /// Returns the registered parameter so a test can set further properties on it before or
        /// after the wrapper exists.
        /// </summary>
        private StandInParameter Add(int handle, string uniqueId)
        {
            StandInParameter parameter = new StandInParameter { Handle = handle, UniqueId = uniqueId };
            dtm.Parameters.Add(parameter);
            return parameter;
        }

        [Fact]
        public void HandlesAndIds()
        {
            Add(6, "Speed");
            RuntimeWrapper runtime = Runtime();
            string id;
            int handle;
            // Handles follow driver order: 6, added before Runtime(), then the example's 1 to 5.
            Assert.Equal(new[] { 6, 1, 2, 3, 4, 5 }, runtime.GetParameterHandleList());
            // Handle 1 carries the driver id "Speed_Id"; an unknown handle such as 99 is a
            // failure.
            Assert.Null(runtime.GetUniqueId(1, out id));
            Assert.Equal("Speed_Id", id);
            Assert.True(runtime.GetUniqueId(99, out id));
            // The "_Id" form wins over the plain id; the plain id is taken where no "_Id" form exists.
            Assert.Null(runtime.GetParameterHandle("Speed", out handle));
            Assert.Equal(1, handle);
            Assert.Null(runtime.GetParameterHandle("Position", out handle));
            Assert.Equal(3, handle);
            // A lookup that misses both forms fails and sets handle to 0.
            Assert.True(runtime.GetParameterHandle("Missing", out handle));
            Assert.Equal(0, handle);
            // The design-file id is the plain "Speed", without the "_Id" suffix the driver uses.
            Assert.Null(runtime.GetDdxmlUniqueId(1, out id));
            Assert.Equal("Speed", id);
        }

        [Theory]
        [InlineData(0, -1, "noAccess", false)]
        [InlineData(1, 3, "noAccess", false)]
        [InlineData(1, 1, "read", false)]
        [InlineData(1, 2, "write", false)]
        [InlineData(1, 0, "readWrite", false)]
        [InlineData(1, -1, null, true)]
        [InlineData(-1, -1, null, true)]
        public void GetAccess_FollowsAccessAndStatus(int access, int status, string expected, bool failed)
        {
            StandInParameter parameter = Add(7, "Valve_Id");
            // A negative row value leaves the property unset. Access 0 gives noAccess whatever the
            // status. With access 1, status 1, 2 and 0 give read, write and readWrite, and status
            // 3 gives noAccess. A missing access or status fails with a null result.
            parameter.Access = access < 0 ? (uint?)null : (uint)access;
            parameter.Status = status < 0 ? (int?)null : status;
            string result;
            // The cast turns the returned ErrorItem into true exactly when the call failed.
            Assert.Equal(failed, (bool)Runtime().GetAccess(7, out result));
            Assert.Equal(expected, result);
        }

        [Fact]
        public void ParameterInfo()
        {
            Add(7, "Valve_Id").Description = "Valve position";
            RuntimeWrapper runtime = Runtime();
            string text;
            Assert.Null(runtime.GetLabel(1, out text));
            Assert.Equal("Speed", text);
            Assert.Null(runtime.GetDescription(7, out text));
            Assert.Equal("Valve position", text);
            // Handle 1 has no description, so the call fails.
            Assert.True(runtime.GetDescription(1, out text));
            // Multiplier and offset come back as text, "1" and "0" for Speed.
            Assert.Null(runtime.GetMultiplier(1, out text));
            Assert.Equal("1", text);
            Assert.Null(runtime.GetOffset(1, out text));
            Assert.Equal("0", text);
            // While the data set is unlocked every parameter is read-only, even one without access.
            runtime.DataSetIsLocked(false);
            Assert.Null(runtime.GetAccess(1, out text));
            Assert.Equal("read", text);
        }

        [Fact]
        public void ParameterProperties()
        {
            StandInParameter parameter = Add(7, "Valve_Id");
            parameter.Unit = "rpm";
            // UnitScaling has no ParameterProperty member in this test; it is read from the
            // PrivateProperties XML and asked for by the name "unitScaling".
            parameter.PrivateProperties = "<PrivateProperties><Property name=\"UnitScaling\" value=\"0.1\"/></PrivateProperties>";
            parameter.MinValue = -10.5;
            parameter.MaxValue = 99.5;
            RuntimeWrapper runtime = Runtime();
            string value;
            Assert.Null(runtime.GetPropertyValue(7, ParameterProperty.unit, out value));
            Assert.Equal("rpm", value);
            Assert.Null(runtime.GetPropertyValue(7, "unitScaling", out value));
            Assert.Equal("0.1", value);
            Assert.Null(runtime.GetPropertyValue(7, ParameterProperty.lowLimit, out value));
            Assert.Equal("-10.5", value);
            Assert.Null(runtime.GetPropertyValue(7, ParameterProperty.highLimit, out value));
            Assert.Equal("99.5", value);
            // A property the parameter lacks is NA with a null value, not an error.
            ErrorItem absent = runtime.GetPropertyValue(7, ParameterProperty.step, out value);
            Assert.Equal(ErrorItem.Level.NA, absent.ErrorLevel);
            Assert.Null(value);
            // Handle 1 has no UnitScaling, so it is NA, while a name the wrapper does not know,
            // such as "color", is an Error.
            Assert.Equal(ErrorItem.Level.NA, runtime.GetPropertyValue(1, "unitScaling", out value).ErrorLevel);
            Assert.Equal(ErrorItem.Level.Error, runtime.GetPropertyValue(7, "color", out value).ErrorLevel);
        }

        [Theory]
        [InlineData(0.0, 0.0)]
        [InlineData(-double.MaxValue, double.MaxValue)]
        public void Limits_ThatMeanNoLimit_AreAbsent(double min, double max)
        {
            // Both 0/0 and the full double range mean no limit, so each side reports NA and leaves
            // value null.
            StandInParameter parameter = Add(7, "Valve_Id");
            parameter.MinValue = min;
            parameter.MaxValue = max;
            RuntimeWrapper runtime = Runtime();
            string value;
            Assert.Equal(ErrorItem.Level.NA, runtime.GetPropertyValue(7, "lowLimit", out value).ErrorLevel);
            Assert.Equal(ErrorItem.Level.NA, runtime.GetPropertyValue(7, "highLimit", out value).ErrorLevel);
            Assert.Null(value);
        }

        [Fact]
        public void ParameterDatatype_FromTheDriver_OrBuiltFromTheValue()
        {
            StandInParameter parameter = Add(7, "Name_Id");
            parameter.TypeInformation = "";
            parameter.CachedValue = "abc";
            RuntimeWrapper runtime = Runtime();
            StandInParameter ratio = Add(8, "Ratio_Id");
            ratio.TypeInformation = "";
            ratio.CachedValue = 0.5;
            string datatype;
            // Before the handle list has been fetched, handle 1's type is unavailable. After
            // GetParameterHandleList it is the driver's TypeInformation, passed through unchanged.
            Assert.True(runtime.GetParameterDatatype(1, out datatype));
            runtime.GetParameterHandleList();
            Assert.Null(runtime.GetParameterDatatype(1, out datatype));
            Assert.Equal(dtm.Parameters[1].TypeInformation, datatype);
            // An empty TypeInformation comes back as "" while SystemParameterForGuiEnabled is
            // false.
            Assert.Null(runtime.GetParameterDatatype(7, out datatype));
            Assert.Equal("", datatype);
            runtime.SystemParameterForGuiEnabled = true;
            // With the flag set, the string cached value gives a simple VT_BSTR/WSTRING entry
            // named after the unique id, with bitLength 64.
            Assert.Null(runtime.GetParameterDatatype(7, out datatype));
            Assert.Equal("<TypeInformation><Simple name=\"Name_Id\" type=\"VT_BSTR\" iecType=\"WSTRING\" bitPosition=\"0\" bitLength=\"64\"/></TypeInformation>", datatype);
            // A value with no simple type builds nothing and shows nothing; it is an error.
            using (Modal modal = new Modal())
            {
                Assert.True(runtime.GetParameterDatatype(8, out datatype));
                Assert.Empty(modal.Messages);
            }
            Assert.Null(datatype);
                    }

        [Theory]
        [InlineData("inputVar", "inputVars")]
        [InlineData("configVars", "configVars")]
        [InlineData("statusVar", null)]
        public void ParameterVarType_IsPlural(string varType, string expected)
        {
            // varType sits inside a Property named PrivateProperties. "inputVar" and "configVars"
            // both come out plural, while "statusVar" fails with a null result.
            Add(7, "Valve_Id").PrivateProperties = "<PrivateProperties><Property name=\"PrivateProperties\"><Property name=\"varType\" value=\"" + varType + "\"/></Property></PrivateProperties>";
            string result;
            Assert.Equal(expected == null, (bool)Runtime().GetParameterVarType(7, out result));
            Assert.Equal(expected, result);
        }

        [Fact]
        public void Values_CachedAndOnTheDevice()
        {
            RuntimeWrapper runtime = Runtime();
            object value;
            object[] values;
            // Writes cached values of their own types in one call; reading handle 1 back returns
            // the ushort 7 unchanged.
            Assert.Null(runtime.SetParameterValues(new[] { 1, 2 }, new object[] { (ushort)7, (byte)0 }));
            Assert.Null(runtime.GetParameterValue(1, out value));
            Assert.Equal((ushort)7, value);
            // The first failure stops the read and carries the failing handle.
            ErrorItem error = runtime.GetParameterValues(new[] { 2, 99, 1 }, out values);
            Assert.Equal(99, error.Tag);
            // The slot of the failing handle and every slot after it stay null, so handle 1 is
            // never read here.
            Assert.Equal(new object[] { (byte)0, null, null }, values);
            // A blocking read returns the device value, 1500, not the cached 7.
            Assert.Null(runtime.BlockingReadDeviceParameter(1, out value));
            Assert.Equal((ushort)1500, value);
            // A blocking write lands on the DeviceValue of dtm.Parameters[0], the entry for handle
            // 1.
            Assert.Null(runtime.BlockingWriteDeviceParameter(1, (ushort)9));
            Assert.Equal((ushort)9, dtm.Parameters[0].DeviceValue);
            // Unknown handle 99 fails both for reading and for writing.
            Assert.True(runtime.BlockingReadDeviceParameter(99, out value));
            Assert.True(runtime.BlockingWriteDeviceParameter(99, 1));
        }

        [Fact]
        public void ComplexDatatype_WithoutDesignFile_OnlySimpleTypes()
        {
            RuntimeWrapper runtime = Runtime(false);
            dtm.Parameters[0].TypeInformation = "<TypeInformation><Simple iecType=\"UINT\" bitLength=\"64\"/></TypeInformation>";
            DatatypeDescriptor descriptor;
            string datatype;
            bool isSimple;
            // The type set above becomes visible only after this fetch of the handle list, as in
            // the datatype test.
            runtime.GetParameterHandleList();
            // Without a design file, a simple type is built from the TypeInformation. Its id is
            // the iecType "UINT" and BitSize is bitLength 64, with SizeMultiplier 4 for UINT.
            Assert.Null(runtime.GetParameterComplexDatatype(1, out descriptor));
            Assert.Equal("UINT", descriptor.datatypeID);
            Assert.Equal(4, ((DatatypeDescriptorSimple)descriptor).SizeMultiplier);
            Assert.Equal(64, descriptor.BitSize);
            // Handle 2 is not simple, so it is not supported for Runtime. Nested types, the
            // simplified type and the designtime interface are likewise unavailable.
            Assert.Contains("not supported for Runtime", runtime.GetParameterComplexDatatype(2, out descriptor).Message);
            Assert.True(runtime.GetNestedComplexDatatype(3, "A_Limits", out descriptor));
            Assert.True(runtime.GetDatatypeSimplified(1, out datatype, out isSimple));
            Assert.Null(runtime.GetDesigntimeInterfaceFromRuntime());
        }

        [Fact]
        public void ComplexDatatype_FromTheDesignFile()
        {
            RuntimeWrapper runtime = Runtime();
            DatatypeDescriptor descriptor;
            int handle;
            string text;
            bool isSimple;
            StringBuilder xml = new StringBuilder();
            // The GUI looks a parameter up by its design-file id before it asks for its type.
            Assert.True(runtime.GetParameterComplexDatatype(3, out descriptor));
            foreach (string id in new[] { "Speed", "Mode", "Position", "Serial", "Tag" })
            {
                runtime.GetParameterHandle(id, out handle);
            }

            // Once the ids have been looked up, handle 3 resolves to the struct S_Position with
            // members x and limits.
            Assert.Null(runtime.GetParameterComplexDatatype(3, out descriptor));
            DatatypeDescriptorStruct position = (DatatypeDescriptorStruct)descriptor;
            Assert.Equal("S_Position", position.datatypeID);
            Assert.Equal(new[] { "x", "limits" }, position.varName);
            // XmlDatatypeDescription appends the struct's XML under the given name and returns its
            // bit size, 48. The limits member appears as an empty Array element.
            Assert.Equal(48, position.XmlDatatypeDescription(xml, "Position"));
            Assert.Equal("<Struct name=\"Position\" bitSize=\"48\"><INT name=\"x\"/><Array /></Struct>", xml.ToString());
            // Member labels come from the design file, where x is "X axis"; an unknown member such
            // as y fails.
            Assert.Null(runtime.GetLabel(position, "x", out text));
            Assert.Equal("X axis", text);
            Assert.True(runtime.GetLabel(position, "y", out text));

            // Nested types are found by design-file type id under parameter 3. A_Limits is an
            // array of length 2, and A_Other is not found.
            Assert.Null(runtime.GetNestedComplexDatatype(3, "A_Limits", out descriptor));
            Assert.Equal(2, ((DatatypeDescriptorArray)descriptor).Length);
            Assert.True(runtime.GetNestedComplexDatatype(3, "A_Other", out descriptor));

            Assert.Null(runtime.GetParameterComplexDatatype(2, out descriptor));
            DatatypeDescriptorEnum mode = (DatatypeDescriptorEnum)descriptor;
            // Enum values come back as the strings "0" and "1", with labels and descriptions in
            // the same order, in 8 bits.
            Assert.Equal(new object[] { "0", "1" }, mode.enumValues);
            Assert.Equal(new[] { "Off", "Auto" }, mode.enumValueLabels);
            Assert.Equal("The pump is stopped.", mode.enumValueDescriptions[0]);
            Assert.Equal(8, mode.BitSize);

            Assert.Null(runtime.GetParameterComplexDatatype(4, out descriptor));
            // Handle 4 is an array of USINT totalling 32 bits, and handle 5 is a derived type.
            Assert.Equal("USINT", ((DatatypeDescriptorArray)descriptor).ArrayDatatype);
            Assert.Equal(32, descriptor.BitSize);
            Assert.Null(runtime.GetParameterComplexDatatype(5, out descriptor));
            Assert.IsType<DatatypeDescriptorDerived>(descriptor);
            Assert.Null(runtime.GetParameterComplexDatatype(1, out descriptor));
            Assert.Equal(16, descriptor.BitSize);

            // The simplified form is the iecType name with isSimple true for simple types, and
            // "struct" with isSimple false for a structure.
            Assert.Null(runtime.GetDatatypeSimplified(1, out text, out isSimple));
            Assert.Equal("UINT", text);
            Assert.True(isSimple);
            Assert.Null(runtime.GetDatatypeSimplified(3, out text, out isSimple));
            Assert.Equal("struct", text);
            Assert.False(isSimple);
        }

        [Fact]
        public void ParameterGroups_FromTheDesignFile()
        {
            RuntimeWrapper runtime = Runtime();
            string[] list;
            string text;
            // "root" lists the top-level groups, and a group id lists its own subgroups and
            // parameters by design-file id.
            Assert.Null(runtime.GetParametergroupList("root", out list));
            Assert.Equal(new[] { "Identification", "Process" }, list);
            Assert.Null(runtime.GetParametergroupList("Process", out list));
            Assert.Equal(new[] { "Valve" }, list);
            Assert.Null(runtime.GetParameterList("Process", out list));
            Assert.Equal(new[] { "Speed", "Mode" }, list);
            Assert.Null(runtime.GetLabel("Valve", out text));
            Assert.Equal("Valve", text);
            Assert.Null(runtime.GetDescription("Process", out text));
            Assert.Equal("What the device does.", text);
            // Identification reports read access.
            Assert.Null(runtime.GetKindOfAccess("Identification", out text));
            Assert.Equal("read", text);
            // An unknown group id fails with this exact message.
            Assert.Equal("ParameterGroupId is not defined", runtime.GetParameterList("Pump", out list).Message);
            // The designtime interface is created once and the same instance is returned on every
            // later call.
            Assert.Same(runtime.GetDesigntimeInterfaceFromRuntime(), runtime.GetDesigntimeInterfaceFromRuntime());
            Assert.NotNull(runtime.GetDesigntimeInterfaceFromRuntime());
        }

        [Fact]
        public void ParameterGroups_WithoutDesignFile_AreNotSupported()
        {
            RuntimeWrapper runtime = Runtime(false);
            string[] list;
            string text;
            // Without a design file every group query reports not supported for Runtime.
            Assert.Contains("not supported for Runtime", runtime.GetParametergroupList("root", out list).Message);
            Assert.Contains("not supported for Runtime", runtime.GetParameterList("Process", out list).Message);
            Assert.Contains("not supported for Runtime", runtime.GetLabel("Process", out text).Message);
            Assert.Contains("not supported for Runtime", runtime.GetDescription("Process", out text).Message);
            Assert.Contains("not supported for Runtime", runtime.GetKindOfAccess("Process", out text).Message);
        }

        [Theory]
        [InlineData("<other/>", "No valid DDXML file")]
        [InlineData("<ISO15745Profile>", "XmlException: ")]
        public void DesignFile_ThatCannotBeRead_GivesItsErrorEverywhere(string content, string message)
        {
            // A fresh name per run keeps design files apart. Only the .xml is written, because
            // that is the file the wrapper reads for the .dll path.
            string dll = Path.Combine(Path.GetTempPath(), "Broken" + Guid.NewGuid().ToString("N") + ".dll");
            File.WriteAllText(dll.Replace(".dll", ".xml"), content);
            RuntimeWrapper runtime = Example.Program.CreateRuntime(dtm, dll);
            string[] list;
            int handle;
            // A root other than ISO15745Profile gives "No valid DDXML file", and malformed XML
            // gives the XmlException text. The same error reaches the group queries and the
            // designtime interface.
            Assert.StartsWith(message, runtime.GetParametergroupList("root", out list).Message);
            Assert.StartsWith(message, runtime.GetDesigntimeInterfaceFromRuntime().GetParameterHandle("Speed", out handle).Message);
            File.Delete(dll.Replace(".dll", ".xml"));
        }

        [Fact]
        public void Monitoring_TellsTheDriverToStartAndEnd()
        {
            RuntimeWrapper runtime = Runtime();
            TimeSpan second = TimeSpan.FromSeconds(1);
            // Handle 1 is added twice, updated, then released twice and cleared twice before
            // handle 3 is added with a period and again with zero. The driver receives exactly the
            // six notifications listed below.
            runtime.AddMonitoring(new[] { new MonitoringValue(1, second), new MonitoringValue(2, second) });
            runtime.AddMonitoring(new[] { new MonitoringValue(1, second) });
            runtime.UpdateMonitoring(1, second);
            runtime.ReleaseMonitoring(1);
            runtime.ReleaseMonitoring(1);
            // After the releases of handle 1, handle 2 is first in MonitoringValues.
            Assert.Equal(2, runtime.MonitoringValues[0].parameterHandle);
            runtime.ClearMonitoring();
            runtime.ClearMonitoring();
            runtime.AddMonitoring(new[] { new MonitoringValue(3, second) });
            runtime.AddMonitoring(new[] { new MonitoringValue(3, TimeSpan.Zero) });
            DtmEvents_EventIdEnum start = DtmEvents_EventIdEnum.tagEventId_StartMonitoring;
            DtmEvents_EventIdEnum end = DtmEvents_EventIdEnum.tagEventId_EndMonitoring;
            Assert.Equal(new[] { start, start, start, end, start, end }, dtm.Messages.ToArray());
        }

        [Theory]
        [InlineData(ErrorItem.Level.Warning, 48)]
        [InlineData(ErrorItem.Level.Error, 16)]
        [InlineData(ErrorItem.Level.Information, 64)]
        [InlineData(ErrorItem.Level.NA, 0)]
        public void ErrorOutput_ReachesTheDriverWithOkAndTheLevelsIcon(ErrorItem.Level level, int flags)
        {
            // The flags add OK, which is 0, to the level's icon value as in Windows message box
            // flags: 48 warning, 16 error, 64 information, 0 for NA. The driver records both texts
            // and the flags joined by "|".
            Runtime().ErrorOutput(new ErrorItem("Pump", "Speed too high", null, level, null, ErrorItem.OutputType.Dialog));
            Assert.Equal(new[] { "Pump|Speed too high|" + flags }, dtm.UserMessages);
        }

        [Fact]
        public void ErrorItems_AddUp()
        {
            ErrorItem first = new ErrorItem("first");
            // Adding to null yields the other item, and later items chain onto the first. The sum
            // is therefore the first item with Count 3, and a null operand adds nothing.
            ErrorItem sum = null + first;
            sum = sum + null + new ErrorItem("second") + new ErrorItem("third");
            Assert.Same(first, sum);
            Assert.Equal(3, sum.Count);
            // Two null operands sum to a value that converts to false, meaning no error.
            Assert.False(null + (ErrorItem)null);
        }

        [Fact]
        public void GuiSession()
        {
            RuntimeWrapper runtime = Runtime();
            // The wrapper passes itself first among its runtime arguments and hands back the
            // driver it was created over.
            Assert.Same(runtime, runtime.GetRuntimeArgs()[0]);
            Assert.Same(dtm, runtime.GetDtmInterface());
            Assert.NotNull(runtime.GetFdtContainerInterface());
            Assert.Equal("Parameterize", runtime.GetFunctionCall());
            Assert.Equal("example-gui-1", runtime.GetInvokeId());
            // CloseGui succeeds and asks the driver to close the GUI with this invoke id.
            Assert.True(runtime.CloseGui());
            Assert.Equal(new[] { "example-gui-1" }, dtm.ClosedGuis);
        }
    }
}
