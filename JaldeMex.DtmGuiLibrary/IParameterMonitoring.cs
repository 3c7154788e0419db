/*
 * Registers, retimes and removes periodic monitoring of parameters, each identified by handle and
 * refresh interval.
 */
using System;

namespace JaldeMex.DtmGuiLibrary
{
    public interface IParameterMonitoring
    {
        void AddMonitoring(MonitoringValue[] monitoringValues);
        void UpdateMonitoring(int parameterHandle, TimeSpan refreshTime);  
        void ReleaseMonitoring(int parameterHandle);
        void ClearMonitoring();
    }
}
