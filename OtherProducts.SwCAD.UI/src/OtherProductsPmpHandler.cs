/*
 * Receives a configurator page's callbacks from SolidWorks and passes only the after-close event
 * on to the page object, so that the page can act once it is gone. OnClose does nothing,
 * OnKeystroke returns true for every key, and OnWindowFromHandleControlCreated returns 0.
 */
using System.Runtime.InteropServices;
using SolidWorks.Interop.swpublished;

namespace OtherProducts.SwCAD.UI
{
    /// <summary>The callbacks of an Other Products configurator page.</summary>
    [ComVisible(true)]
    public sealed class OtherProductsPmpHandler : IPropertyManagerPage2Handler9
    {
        private readonly OtherProductsPMP _pmp;

        public OtherProductsPmpHandler(OtherProductsPMP pmp)
        {
            _pmp = pmp;
        }

        public void OnClose(int Reason)
        {
        }

        public void AfterClose()
        {
            _pmp.OnPageClosed();
        }

        public bool OnKeystroke(int Wparam, int Message, int Lparam, int Id)
        {
            return true;
        }

        public int OnWindowFromHandleControlCreated(int Id, bool Status)
        {
            return 0;
        }
    }
}
