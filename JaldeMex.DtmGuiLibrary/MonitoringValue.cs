/*
 * Pairs one parameter handle with its refresh interval, the unit passed in batches to
 * AddMonitoring.
 */
using System;

namespace JaldeMex.DtmGuiLibrary
{
    public class MonitoringValue
    {
        public int parameterHandle;
        public TimeSpan refreshTime;

        public MonitoringValue(int parameterHandle, TimeSpan refreshTime)
        {
            this.parameterHandle = parameterHandle;
            this.refreshTime = refreshTime;
        }
    }
}
