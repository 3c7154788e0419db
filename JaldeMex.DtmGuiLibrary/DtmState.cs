namespace JaldeMex.DtmGuiLibrary
{
	/// <summary>
	/// Describes the Dtm state
	/// </summary>
	public enum DtmState
	{
		/// <summary>
		/// Interface of DTM is up but not yet activated
		/// </summary>
		Up,
		/// <summary>
		/// DTM is a new instance which is not configured and configuration interface is not yet enabled
		/// </summary>
		NewCreated,
		/// <summary>
		/// DTM is a new instance which is not configured and configuration interface is enabled
		/// </summary>
		NewEnabled,
		/// <summary>
		/// DTM is an existing instance which is configured and configuration interface is not yet enabled
		/// </summary>
		ExistingCreated,
		/// <summary>
		/// DTM is in running state
		/// </summary>
		Running,
		/// <summary>
		/// DTM is configured
		/// </summary>
		Configured,
		/// <summary>
		/// DTM is going offline
		/// </summary>
		GoingOffline,
		/// <summary>
		/// DTM is online (is communicating)
		/// </summary>
		Online,
		/// <summary>
		/// DTM is going online
		/// </summary>
		GoingOnline,
		/// <summary>
		/// DTM was destroyed (the DTM is being terminated)
		/// </summary>
		Destroyed,
		/// <summary>
		/// Full datacommunication interface is set, 
		/// communication with master / child devices 
		/// will be available</summary>
		CommunicationSet,
		/// <summary>
		/// Zombie state with all restrictions that 
		/// apply in Zombie state
		/// </summary>
		Zombie
	}
}
