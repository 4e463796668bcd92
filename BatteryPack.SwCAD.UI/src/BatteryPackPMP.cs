/*
 * Drives a SolidWorks PropertyManager page that lets the user size a battery pack and then inserts
 * its cells into the active assembly. BatteryPackPMP builds the page from a view model. The COM
 * handler class forwards SolidWorks callbacks (number box, combo box, close) back to it, and each
 * change is written into the view model, recalculated and pushed to every control. The page layout
 * depends on the mode, so a mode switch closes the page and the handler's AfterClose rebuilds it
 * through a pending flag. On Okay, AfterClose calls OnOkay, which stores the spec on the active
 * document and generates the cell instances; in edit mode the existing cells are deleted first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using BatteryPack.Core;

namespace BatteryPack.SwCAD.UI
{
    /// <summary>
    /// Holds one page at a time: _page and _handler are replaced on every Build, while _vm keeps
    /// the user's selections across rebuilds and mode switches.
    /// </summary>
    public sealed class BatteryPackPMP
    {
        private readonly ISldWorks _sw;
        private readonly BatteryPackApp _batteryPackApp;
        private readonly PmpViewModel _vm;

        private IPropertyManagerPage2 _page;
        /// <summary>
        /// A new handler is created for each page, so its Okay flag starts false each time the page
        /// is shown.
        /// </summary>
        private BatteryPackPmpHandler _handler;

        /// <summary>
        /// These fields are set by the Build methods. Only the controls in the current mode's
        /// layout are non-null, and the Refresh methods skip the null ones.
        /// </summary>
        private IPropertyManagerPageCombobox _ctrlCompany;
        private IPropertyManagerPageCombobox _ctrlCountry;
        private IPropertyManagerPageCombobox _ctrlMode;
        private IPropertyManagerPageNumberbox _ctrlReqVoltage;
        private IPropertyManagerPageNumberbox _ctrlReqCapacity;
        private IPropertyManagerPageTextbox _ctrlOutVoltage;
        private IPropertyManagerPageTextbox _ctrlOutCapacity;
        private IPropertyManagerPageTextbox _ctrlOutEnergy;
        private IPropertyManagerPageCombobox _ctrlChemistry;
        private IPropertyManagerPageCombobox _ctrlCellForm;
        private IPropertyManagerPageTextbox _ctrlCellVoltage;
        private IPropertyManagerPageCombobox _ctrlCapacity;
        private IPropertyManagerPageNumberbox _ctrlSeriesInput;
        private IPropertyManagerPageNumberbox _ctrlParallelInput;
        private IPropertyManagerPageTextbox _ctrlSeriesDisplay;
        private IPropertyManagerPageTextbox _ctrlParallelDisplay;
        private IPropertyManagerPageTextbox _ctrlTotalCells;

        /// <summary>
        /// Set when the mode combo changes. OnAfterClose consumes it to rebuild and reopen the page
        /// once the old page has closed.
        /// </summary>
        private bool _rebuildPending;

        /// <summary>
        /// Has a public setter because the handler clears it in OnClose and AfterClose.
        /// </summary>
        public bool IsOpen { get; set; }
        public bool IsEditing { get; private set; }
        public bool IsOkayBtnPressed { get; private set; }

        public BatteryPackPMP(ISldWorks sw, BatteryPackApp batteryPackApp)
        {
            _sw = sw ?? throw new ArgumentNullException(nameof(sw));
            _batteryPackApp = batteryPackApp ?? throw new ArgumentNullException(nameof(batteryPackApp));
            _vm = new PmpViewModel(_batteryPackApp.CellCatalogue);
        }

        /// <summary>
        /// Counts as blank: no active document or a non-assembly, both with a message box, or an
        /// assembly with no top-level components, with no message. Returns false only for an
        /// assembly with at least one top-level component.
        /// </summary>
        public bool IsDocBlank()
        {
            var doc = _sw.ActiveDoc as ModelDoc2;
            if (doc == null)
            {
                MessageBox.Show("No active document");
                return true;
            }
            if (doc.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
            {
                MessageBox.Show("Active document is not an assembly");
                return true;
            }
            var assemblyDoc = (AssemblyDoc)doc;
            // GetComponents(true) returns only top-level components, so cells nested in
            // subassemblies are not seen here or in the other component scans.
            var components = (object[])assemblyDoc.GetComponents(true);
            if (components == null || components.Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Unlike IsDocBlank, shows no message: a missing or non-assembly document simply yields
        /// false.
        /// </summary>
        public bool BatteryPackElementExists()
        {
            var doc = _sw.ActiveDoc as ModelDoc2;
            if (doc == null || doc.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
                return false;
            var assemblyDoc = (AssemblyDoc)doc;
            var components = (object[])assemblyDoc.GetComponents(true);
            if (components == null || components.Length == 0)
                return false;
            foreach (Component2 comp in components)
            {
                if (IsPackCell(comp))
                    return true;
            }
            return false;
        }

        // A battery-pack component is one of the inserted cells (Cells/Cell_<form>.SLDPRT).
        private static bool IsPackCell(Component2 comp)
        {
            // The match is a case-sensitive substring test on the component's instance name. A
            // name such as "MyCell-2" matches, but "cell-2" does not.
            return comp != null && comp.Name2.Contains("Cell");
        }

        public void DeleteAllBatteryPackComponents()
        {
            var doc = _sw.ActiveDoc as ModelDoc2;
            if (doc == null || doc.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
                return;

            var assemblyDoc = (AssemblyDoc)doc;
            var components = (object[])assemblyDoc.GetComponents(true);
            if (components == null || components.Length == 0)
                return;

            // Matches are collected into a list first, so the selection below is built from a
            // fixed set.
            var items = new List<Component2>();
            foreach (Component2 comp in components)
            {
                if (IsPackCell(comp))
                    items.Add(comp);
            }
            if (items.Count == 0)
                return;

            var fm = doc.FeatureManager;
            var view = doc.ActiveView as IModelView;
            // The original tree and graphics settings are captured so the finally block can
            // restore them even if the delete throws. With no active view, the graphics value
            // defaults to true and is never written.
            var origTree = fm.EnableFeatureTree;
            var origGfx = view != null ? view.EnableGraphicsUpdate : true;

            try
            {
                fm.EnableFeatureTree = false;
                if (view != null)
                    view.EnableGraphicsUpdate = false;

                // Clearing first means only the collected cells are in the selection. Select4 with
                // append set to true then adds each cell instead of replacing the previous one.
                doc.ClearSelection2(true);
                foreach (var comp in items)
                    comp.Select4(true, null, false);

                // A single delete call removes all selected components together with their
                // children.
                doc.Extension.DeleteSelection2((int)swDeleteSelectionOptions_e.swDelete_Children);
            }
            finally
            {
                if (view != null)
                    view.EnableGraphicsUpdate = origGfx;
                fm.EnableFeatureTree = origTree;
            }
        }

        private bool ConfirmDelete()
        {
            return _sw.SendMsgToUser2(
                "Battery pack components already exist.\nDo you want to delete them and create a new pack?",
                (int)swMessageBoxIcon_e.swMbQuestion,
                (int)swMessageBoxBtn_e.swMbYesNo) == (int)swMessageBoxResult_e.swMbHitYes;
        }

        /// <summary>
        /// Opens the page for a new pack when toEdit is false, or for editing the existing pack
        /// when toEdit is true.
        /// </summary>
        public void Show(bool toEdit)
        {
            var doc = _sw.ActiveDoc as ModelDoc2;
            if (doc == null || doc.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
            {
                MessageBox.Show("Active document is not an assembly");
                return;
            }

            // For a new pack, any existing cells must be removed first. Answering No aborts
            // without opening the page.
            if (!toEdit && BatteryPackElementExists())
            {
                if (ConfirmDelete())
                    DeleteAllBatteryPackComponents();
                else
                    return;
            }

            // IsEditing is set before the IsOpen check. Calling Show while the page is already
            // open therefore only changes what Okay will do.
            IsEditing = toEdit;
            if (IsOpen)
                return;

            if (IsEditing)
            {
                // Edit mode requires cells to exist; if none are found, the page is not opened.
                if (!BatteryPackElementExists())
                    return;
                var presenter = _batteryPackApp.Documents.ActiveDocument;
                // If the saved spec cannot be loaded, the user is told and the page still opens
                // with the view model's current values.
                if (presenter != null && !_vm.Load(presenter.GeneralInfo))
                    MessageBox.Show("Saved battery spec no longer matches the current library. Defaults will be used.");
            }

            Build();
            IsOpen = true;
            _page.Show2(0);
        }

        /// <summary>
        /// Called by the handler after the page has closed. When a mode switch requested a rebuild,
        /// a fresh page is built and shown; otherwise the page stays closed.
        /// </summary>
        internal void OnAfterClose()
        {
            IsOpen = false;
            if (_rebuildPending)
            {
                _rebuildPending = false;
                Build();
                IsOpen = true;
                _page.Show2(0);
            }
        }

        private void Build()
        {
            // Nulling the controls first stops the Refresh methods from writing to controls of the
            // previous page, which may belong to the other mode's layout.
            NullControls();
            _handler = new BatteryPackPmpHandler(this);

            int errCode = 0;
            int opts = (int)(swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton
                           | swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton);

            _page = (IPropertyManagerPage2)_sw.CreatePropertyManagerPage(
                "Battery Pack Assembly", opts, _handler, ref errCode);

            BuildModeGroup();
            // In Design mode the user enters voltage and capacity, and the series and parallel
            // counts are shown read-only. Analyse mode reverses this: the user enters the counts
            // and the pack output is shown read-only. The supplier and cell groups appear in both
            // modes.
            if (_vm.Mode == PmpMode.AssemblyDesign)
            {
                BuildRequiredOutputGroup(readOnly: false);
                BuildSupplierGroup();
                BuildCellSelectionGroup();
                BuildElectricalConfigGroup(readOnly: true);
            }
            else
            {
                BuildElectricalConfigGroup(readOnly: false);
                BuildSupplierGroup();
                BuildCellSelectionGroup();
                BuildRequiredOutputGroup(readOnly: true);
            }

            // Recalculating before the first refresh fills the read-only outputs for the current
            // selection as soon as the page appears.
            _vm.Recalculate();
            RefreshAll();
        }

        private void BuildModeGroup()
        {
            var group = PmpControlFactory.AddGroup(_page, "Mode");
            _ctrlMode = PmpControlFactory.AddComboBox(group, CtrlIds.Mode, "Calculation Direction");
            _ctrlMode.AddItems("Design  —  Set output requirements");
            _ctrlMode.AddItems("Analyse  —  Set cell arrangement");
            // Combo index 0 is Design and 1 is Analyse. OnComboChanged maps the index back the
            // same way.
            _ctrlMode.CurrentSelection = (short)(_vm.Mode == PmpMode.AssemblyDesign ? 0 : 1);
        }

        private void BuildSupplierGroup()
        {
            var group = PmpControlFactory.AddGroup(_page, "Battery Supplier");
            _ctrlCompany = PmpControlFactory.AddComboBox(group, CtrlIds.Company, "Company");
            // The company items follow the catalogue order, so the selected index maps directly to
            // _vm.CompanyIndex.
            foreach (var company in _batteryPackApp.CellCatalogue.Companies)
                _ctrlCompany.AddItems(company.CompanyName);
            _ctrlCompany.CurrentSelection = _vm.CompanyIndex;

            _ctrlCountry = PmpControlFactory.AddComboBox(group, CtrlIds.Country, "Country");
            // Country and the lower combos are filled by the Refresh methods, because each list
            // depends on the selection above it.
            RefreshCountryCombo();
        }

        private void BuildCellSelectionGroup()
        {
            var group = PmpControlFactory.AddGroup(_page, "Cell Selection");
            _ctrlChemistry = PmpControlFactory.AddComboBox(group, CtrlIds.Chemistry, "Chemistry");
            RefreshChemistryCombo();
            _ctrlCellVoltage = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.CellVoltage, "Nominal Voltage (V)");
            _ctrlCellForm = PmpControlFactory.AddComboBox(group, CtrlIds.CellForm, "Form");
            RefreshFormCombo();
            _ctrlCapacity = PmpControlFactory.AddComboBox(group, CtrlIds.CellCapacity, "Capacity (Ah)");
            RefreshCapacityCombo();
        }

        private void BuildRequiredOutputGroup(bool readOnly)
        {
            // Both variants reuse the Voltage and Capacity IDs. OnNumberChanged therefore only
            // receives those IDs from the editable number boxes.
            string title = readOnly ? "Pack Output" : "Required Output";
            var group = PmpControlFactory.AddGroup(_page, title);
            if (readOnly)
            {
                _ctrlOutVoltage = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.Voltage, "Pack Voltage (V)");
                _ctrlOutCapacity = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.Capacity, "Capacity (Ah)");
                _ctrlOutEnergy = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.Energy, "Energy (Wh)");
            }
            else
            {
                // The boxes are seeded from the view model, so a rebuild after a mode switch keeps
                // the values the user entered.
                _ctrlReqVoltage = PmpControlFactory.AddNumberBox(group, CtrlIds.Voltage, "Voltage (V)", _vm.ReqVoltage, 0.1, 0, 1000);
                _ctrlReqCapacity = PmpControlFactory.AddNumberBox(group, CtrlIds.Capacity, "Capacity (Ah)", _vm.ReqCapacity, 1, 0, 100000);
            }
        }

        private void BuildElectricalConfigGroup(bool readOnly)
        {
            var group = PmpControlFactory.AddGroup(_page, "Electrical Configuration");
            if (readOnly)
            {
                _ctrlSeriesDisplay = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.SeriesCount, "Series (S)");
                _ctrlParallelDisplay = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.ParallelCount, "Parallel (P)");
                _ctrlTotalCells = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.TotalCells, "Total Cells");
            }
            else
            {
                _ctrlSeriesInput = PmpControlFactory.AddNumberBox(group, CtrlIds.SeriesCount, "Series (S)", _vm.SeriesCount, 1, 1, 500);
                _ctrlParallelInput = PmpControlFactory.AddNumberBox(group, CtrlIds.ParallelCount, "Parallel (P)", _vm.ParallelCount, 1, 1, 500);
                // Total cells is read-only in both layouts and is only ever filled from
                // _vm.TotalCells.
                _ctrlTotalCells = PmpControlFactory.AddReadOnlyTextbox(group, CtrlIds.TotalCells, "Total Cells");
            }
        }

        private void BuildPhysicalLayoutPlaceholder()
        {
            _page.AddGroupBox(0, "Physical Layout (Coming Soon)", (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Visible);
        }

        // ================================================================
        // Event Callbacks (called by BatteryPackPmpHandler)
        // ================================================================

        internal void OnNumberChanged(int id, double value)
        {
            // Number box IDs map to view model fields. Series and parallel are truncated by the
            // cast, so 3.9 becomes 3. An unknown ID changes nothing but still triggers a
            // recalculation and refresh.
            switch (id)
            {
                case CtrlIds.Voltage:
                    _vm.ReqVoltage = value;
                    break;
                case CtrlIds.Capacity:
                    _vm.ReqCapacity = value;
                    break;
                case CtrlIds.SeriesCount:
                    _vm.SeriesCount = (int)value;
                    break;
                case CtrlIds.ParallelCount:
                    _vm.ParallelCount = (int)value;
                    break;
            }
            _vm.Recalculate();
            RefreshAll();
        }

        internal void OnComboChanged(int id, int item)
        {
            // The supplier and cell combos form a cascade: company, country, chemistry, form,
            // capacity. After the view model reacts to a change, RefreshAll repopulates every
            // lower combo from the new selection.
            switch (id)
            {
                case CtrlIds.Mode:
                    // The modes have different groups: close the page and build it again (OnAfterClose).
                    _vm.Mode = item == 0 ? PmpMode.AssemblyDesign : PmpMode.Analyse;
                    _rebuildPending = true;
                    _page?.Close(false);
                    return;
                case CtrlIds.Company:
                    _vm.CompanyIndex = (short)item;
                    _vm.OnCompanyChanged();
                    break;
                case CtrlIds.Country:
                    _vm.CountryIndex = (short)item;
                    _vm.OnCountryChanged();
                    break;
                case CtrlIds.Chemistry:
                    _vm.ChemistryIndex = (short)item;
                    _vm.OnChemistryChanged();
                    break;
                case CtrlIds.CellForm:
                    _vm.FormIndex = (short)item;
                    _vm.OnFormChanged();
                    break;
                // Capacity is the last level of the cascade, so no follow-up view model call is
                // needed.
                case CtrlIds.CellCapacity:
                    _vm.CapacityIndex = (short)item;
                    break;
            }
            _vm.Recalculate();
            RefreshAll();
        }

        internal void OnSelectGeometry()
        {
        }

        /// <summary>
        /// Runs after the page has closed with Okay. A pack with fewer than one cell is ignored
        /// without a message: nothing is deleted, saved or inserted.
        /// </summary>
        internal void OnOkay()
        {
            if (_vm.TotalCells < 1)
                return;

            if (IsEditing)
            {
                // In edit mode the old cells are removed before the new ones are created. Editing
                // then ends, so a later Okay builds a fresh pack.
                DeleteAllBatteryPackComponents();
                IsEditing = false;
            }

            var info = _vm.ToGeneralInfo();
            var presenter = _batteryPackApp.Documents.ActiveDocument;
            // The spec is stored only when there is an active document presenter and the view
            // model produced an info object. The assembly is generated either way.
            if (presenter != null && info != null)
                presenter.SetGeneralInfo(info);

            var assembler = new BatteryPackAssembly();
            // For example, 4 series by 3 parallel passes ElectricalConfig(4, 3). The assembler
            // turns the chosen cell and this configuration into instances, which the helper then
            // creates in SolidWorks.
            var instances = assembler.GetInstances(_vm.Cell, new ElectricalConfig(_vm.SeriesCount, _vm.ParallelCount));
            SwAssemblyHelper.CreateAssemblyFromInstances(_sw, instances);
        }

        internal void OnCancel()
        {
            IsOkayBtnPressed = false;
        }

        // ================================================================
        // UI Refresh
        // ================================================================

        private void RefreshAll()
        {
            // The refresh order follows the cascade from country down to capacity, then the
            // derived displays. Each method returns early if its control is not on the current
            // page.
            RefreshCountryCombo();
            RefreshChemistryCombo();
            RefreshFormCombo();
            RefreshCapacityCombo();
            RefreshCellVoltageDisplay();
            RefreshOutputGroup();
            RefreshElectricalConfigGroup();
        }

        private void RefreshCountryCombo()
        {
            if (_ctrlCountry == null) return;
            _ctrlCountry.Clear();
            var company = _vm.CurrentCompany;
            // With no current company, the country list is left empty and no selection is set.
            if (company == null) return;
            foreach (var c in company.Countries)
                _ctrlCountry.AddItems(c.CountryName);
            _ctrlCountry.CurrentSelection = _vm.CountryIndex;
        }

        private void RefreshChemistryCombo()
        {
            if (_ctrlChemistry == null) return;
            _ctrlChemistry.Clear();
            var country = _vm.CurrentCountry;
            if (country == null) return;
            foreach (var chem in country.Chemistries)
                _ctrlChemistry.AddItems(chem.DisplayName);
            _ctrlChemistry.CurrentSelection = _vm.ChemistryIndex;
        }

        private void RefreshFormCombo()
        {
            if (_ctrlCellForm == null) return;
            _ctrlCellForm.Clear();
            var chem = _vm.CurrentChemistry;
            if (chem == null) return;
            foreach (var form in chem.Forms)
                _ctrlCellForm.AddItems(form.FormName);
            _ctrlCellForm.CurrentSelection = _vm.FormIndex;
        }

        private void RefreshCapacityCombo()
        {
            if (_ctrlCapacity == null) return;
            _ctrlCapacity.Clear();
            var form = _vm.CurrentForm;
            if (form == null) return;
            foreach (var cap in form.Capacities)
                _ctrlCapacity.AddItems(string.Format("{0:G} Ah", cap));
            _ctrlCapacity.CurrentSelection = _vm.CapacityIndex;
        }

        private void RefreshCellVoltageDisplay()
        {
            if (_ctrlCellVoltage == null) return;
            var chem = _vm.CurrentChemistry;
            // F1 always shows one decimal, so 3 becomes "3.0 V". The box is emptied when no
            // chemistry is selected.
            _ctrlCellVoltage.Text = chem != null ? string.Format("{0:F1} V", chem.NominalVoltage) : string.Empty;
        }

        private void RefreshOutputGroup()
        {
            // Voltage and capacity show one decimal and energy shows none, so 1234.56 Wh displays
            // as "1235".
            if (_ctrlOutVoltage != null) _ctrlOutVoltage.Text = string.Format("{0:F1}", _vm.PackOutput.Voltage);
            if (_ctrlOutCapacity != null) _ctrlOutCapacity.Text = string.Format("{0:F1}", _vm.PackOutput.CapacityAh);
            if (_ctrlOutEnergy != null) _ctrlOutEnergy.Text = string.Format("{0:F0}", _vm.PackOutput.EnergyWh);
        }

        private void RefreshElectricalConfigGroup()
        {
            // The series and parallel displays exist only in Design mode; total cells is shown in
            // both modes.
            if (_ctrlSeriesDisplay != null) _ctrlSeriesDisplay.Text = _vm.SeriesCount.ToString();
            if (_ctrlParallelDisplay != null) _ctrlParallelDisplay.Text = _vm.ParallelCount.ToString();
            if (_ctrlTotalCells != null) _ctrlTotalCells.Text = _vm.TotalCells.ToString();
        }

        /// <summary>
        /// This method must list every control field. A field left out would keep a reference into
        /// a closed page, and the Refresh methods would write to it.
        /// </summary>
        private void NullControls()
        {
            _ctrlCompany = null;
            _ctrlCountry = null;
            _ctrlMode = null;
            _ctrlChemistry = null;
            _ctrlCellForm = null;
            _ctrlCapacity = null;
            _ctrlCellVoltage = null;
            _ctrlReqVoltage = null;
            _ctrlReqCapacity = null;
            _ctrlOutVoltage = null;
            _ctrlOutCapacity = null;
            _ctrlOutEnergy = null;
            _ctrlSeriesInput = null;
            _ctrlParallelInput = null;
            _ctrlSeriesDisplay = null;
            _ctrlParallelDisplay = null;
            _ctrlTotalCells = null;
        }
    }

    // ================================================================
    // BatteryPackPmpHandler — IPropertyManagerPage2Handler9 COM handler
    // ================================================================

    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class BatteryPackPmpHandler : SolidWorks.Interop.swpublished.IPropertyManagerPage2Handler9
    {
        private BatteryPackPMP _pmp;

        public BatteryPackPmpHandler(BatteryPackPMP pmp)
        {
            _pmp = pmp;
        }

        /// <summary>
        /// Because each page gets a new handler, this starts false every time the page is shown.
        /// </summary>
        private bool IsOkayClicked { get; set; }

        public void OnClose(int reason)
        {
            // Only records the outcome here. The pack work waits for AfterClose, which runs once
            // the page is gone; any reason other than 1 or 2 leaves the flag unchanged.
            if (reason == 1) // Okay
            {
                // In trial mode, each Okay counts one session through TrialManager.
                if (BatteryPackApp.Instance.TrialMode)
                    TrialManager.IncrementSession();
                IsOkayClicked = true;
            }
            else if (reason == 2) // Cancel
            {
                IsOkayClicked = false;
            }
            _pmp.IsOpen = false;
        }

        public void OnNumberboxChanged(int id, double value)
        {
            _pmp.OnNumberChanged(id, value);
        }

        public void OnComboboxSelectionChanged(int id, int item)
        {
            _pmp.OnComboChanged(id, item);
        }

        public void OnButtonPress(int id)
        {
            if (id == CtrlIds.SelectGeometry)
                _pmp.OnSelectGeometry();
        }

        /// <summary>
        /// Accepts every selection unconditionally.
        /// </summary>
        public bool OnSubmitSelection(int id, object sel, int selType, ref string errmsg)
        {
            return true;
        }

        public void AfterActivation() { }

        /// <summary>
        /// Dispatches the result recorded in OnClose, then lets the page rebuild if a mode switch
        /// asked for it. OnOkay or OnCancel therefore always runs before any rebuild.
        /// </summary>
        public void AfterClose()
        {
            if (IsOkayClicked)
                _pmp.OnOkay();
            else
                _pmp.OnCancel();

            // IsOpen is cleared again before OnAfterClose, which sets it back to true if it
            // reopens the page.
            _pmp.IsOpen = false;
            _pmp.OnAfterClose();
        }

        // Unused interface methods — implement as no-ops
        public void OnCheckboxCheck(int id, bool checked_) { }
        public void OnOptionCheck(int id) { }
        public void OnComboboxEditChanged(int id, string text) { }
        public void OnTextboxChanged(int id, string text) { }
        public void OnListboxSelectionChanged(int id, int item) { }
        public void OnListboxRMBUp(int id, int posX, int posY) { }
        public void OnGroupExpand(int id, bool expanded) { }
        public void OnGroupCheck(int id, bool checked_) { }
        public void OnSliderPositionChanged(int id, double value) { }
        public void OnSliderTrackingCompleted(int id, double value) { }
        public void OnNumberboxTrackingCompleted(int id, double value) { }
        public void OnNumberBoxTrackingCompleted(int id, double value) { }
        public void OnSelectionboxFocusChanged(int id) { }
        public void OnSelectionboxListChanged(int id, int count) { }
        public void OnSelectionboxCalloutCreated(int id) { }
        public void OnSelectionboxCalloutDestroyed(int id) { }
        public void OnGainedFocus(int id) { }
        public void OnLostFocus(int id) { }
        public void OnPopupMenuItem(int id) { }
        public void OnPopupMenuItemUpdate(int id, ref int retval) { }
        public void OnWhatsNew() { }
        public void OnUndo() { }
        public void OnRedo() { }
        public void OnWindowFromHandleControlCreated(int id, bool status) { }
        public bool OnHelp() { return true; }
        public bool OnPreviousPage() { return true; }
        public bool OnNextPage() { return true; }
        public bool OnPreview() { return true; }
        public bool OnTabClicked(int id) { return true; }
        public int OnActiveXControlCreated(int id, bool status) { return 0; }

        /// <summary>
        /// Calls made through the interface reach these explicit implementations. The public
        /// methods with the same names are separate members.
        /// </summary>
        bool SolidWorks.Interop.swpublished.IPropertyManagerPage2Handler9.OnKeystroke(int w, int msg, int l, int id)
        {
            return true;
        }

        int SolidWorks.Interop.swpublished.IPropertyManagerPage2Handler9.OnWindowFromHandleControlCreated(int id, bool status)
        {
            return 0;
        }

        public void OnKeystroke(int wparam, int message, int lparam, int id) { }
    }
}
