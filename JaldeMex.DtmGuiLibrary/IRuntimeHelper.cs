/*
 * Exposes the design-time interface that belongs to a runtime object.
 */
using Jigfdt.Fdt100;

namespace JaldeMex.DtmGuiLibrary
{
    public interface IRuntimeHelper
    {
        IDesigntime GetDesigntimeInterfaceFromRuntime();
    }
}
