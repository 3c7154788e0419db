/*
 * Callbacks through which a host drives a parameter form: refreshed raw values for given handles,
 * online status, language, user level, DtmState, data-set lock, dialog permission and
 * per-parameter error responses.
 */
namespace JaldeMex.DtmGuiLibrary
{
    public interface IDtmFormControlEvents
    {
        ErrorItem UpdateParameterRawValues(int[] parameterHandles);
        void SetOnline(bool online);
        int[] GetGuiParameterHandles();
        void ErrorDevParResponse(int parameterHandle, string errorMsg, object errorData);

        void SetLanguage(string languageName);
        void SetUserLevel(string userLevel);
        void SetDtmState(DtmState state);
        void DataSetIsLocked(bool locked);
        void SetPrivateDialogsAllowed(bool allowed);

        //FDT3.0
        void DtmInitBeforeReturn();
    }
}
