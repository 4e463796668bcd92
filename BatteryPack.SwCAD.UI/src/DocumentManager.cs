using System.Collections.Generic;
using BatteryPack.Core;
using SolidWorks.Interop.sldworks;

namespace BatteryPack.SwCAD.UI
{
    /// <summary>The presenters of SolidWorks' open documents, one per document, kept while the add-in runs.</summary>
    public sealed class DocumentManager
    {
        private readonly ISldWorks _sw;
        /// <summary>
        /// Keyed by the ActiveDoc object using default object equality. No entry is ever removed,
        /// so a presenter lasts as long as the add-in runs.
        /// </summary>
        private readonly Dictionary<object, DocumentPresenter> _presenters = new Dictionary<object, DocumentPresenter>();

        public DocumentManager(ISldWorks sw)
        {
            _sw = sw;
        }

        /// <summary>The presenter of the active document, or null when no document is open.</summary>
        public DocumentPresenter ActiveDocument
        {
            get
            {
                object doc = _sw.ActiveDoc;
                if (doc == null)
                    return null;
                DocumentPresenter presenter;
                if (!_presenters.TryGetValue(doc, out presenter))
                    _presenters[doc] = presenter = new DocumentPresenter();
                return presenter;
            }
        }
    }

    /// <summary>A document's battery-pack spec.</summary>
    public sealed class DocumentPresenter
    {
        public BatteryPackGeneralInfo GeneralInfo { get; private set; }

        public void SetGeneralInfo(BatteryPackGeneralInfo info)
        {
            GeneralInfo = info;
        }
    }
}
