// Stand-in for the FDT 1.x COM type library Jigfdt.Fdt100 of the frame application, which cannot
// be had here. It holds only the interfaces that the library names; nothing calls a member.
namespace Jigfdt.Fdt100
{
    /// <summary>
    /// The device driver (DTM) object that hosts the GUI.
    /// </summary>
    public interface IDtm
    {
    }

    /// <summary>
    /// The frame application's container of the GUI.
    /// </summary>
    public interface IFdtContainer
    {
    }
}
