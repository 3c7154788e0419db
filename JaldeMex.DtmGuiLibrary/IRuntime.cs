using System;

using Jigfdt.Fdt100;

namespace JaldeMex.DtmGuiLibrary
{
	/// <summary>
	/// Interface to (device) DTM functions.
	/// </summary>
	[CLSCompliant(false)]
	public interface IRuntime : IParameterInfo, IParametergroupInfo, IParameterProperty, IParameterType,
		IParameterValue, IErrorOutput, IComplexDatatype, IParameterMonitoring
	{
		// Access to one of this "Super"-interfaces
		IDtm GetDtmInterface();
		/// <summary>
		/// Gives access to the FDT container that hosts this DTM, through the Jigfdt interop
		/// interface.
		/// </summary>
		IFdtContainer          GetFdtContainerInterface();

		// Exclusive blocking mode methods
		ErrorItem BlockingReadDeviceParameter(int parameterHandle, out object value);
		/// <summary>
		/// Blocking calls that return only once the device has answered; errors come back as an
		/// ErrorItem rather than as an exception.
		/// </summary>
		ErrorItem BlockingWriteDeviceParameter(int parameterHandle, object value);

        // Close GUI
        bool CloseGui();

        // Encapsulated FDTV_3.0 interface "FDTFunctionCall"
        string GetFunctionCall();
        string GetInvokeId();

        // Data
  		void DataSetIsLocked(bool locked);


        //Conditional Access management
        bool SystemParameterForGuiEnabled { get; set;}


	}
}
