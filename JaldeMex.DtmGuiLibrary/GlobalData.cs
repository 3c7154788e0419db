using System.Globalization;

using JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>
    /// Settings shared across the library.
    /// </summary>
    public static class GlobalData
    {
        /// <summary>
        /// Culture of the design file (DDXML): numbers use '.' and the "E+308" exponent form.
        /// </summary>
        public static readonly CultureInfo DdxmlCulture = new CultureInfo(Literal.EN_US);
    }
}
