// STAND-IN for SolidWorks.Interop.swpublished: the interfaces that add-ins implement for SolidWorks.
namespace SolidWorks.Interop.swpublished
{
    /// <summary>An add-in that SolidWorks connects and disconnects.</summary>
    public interface ISwAddin
    {
        bool ConnectToSW(object ThisSW, int Cookie);
        bool DisconnectFromSW();
    }

    /// <summary>The PropertyManager page callbacks that the stand-in makes, and those handlers implement explicitly.</summary>
    public interface IPropertyManagerPage2Handler9
    {
        /// <summary>Reason 1: Okay, 2: Cancel.</summary>
        void OnClose(int Reason);
        /// <summary>
        /// The real interface has many more callbacks.
        /// </summary>
        void AfterClose();
        bool OnKeystroke(int Wparam, int Message, int Lparam, int Id);
        int OnWindowFromHandleControlCreated(int Id, bool Status);
    }
}
