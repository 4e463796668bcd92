using System;
using System.Collections.Generic;
using BatteryPack.Core;

namespace BatteryPack.SwCAD.UI
{
    /// <summary>
    /// Holds all current PMP field values as plain C# types.
    /// No SolidWorks COM references — safe to use in all code paths including Recalculate().
    /// Call ToGeneralInfo() to get a Core object for storage; call Load() when editing an
    /// existing pack.
    /// </summary>
    internal sealed class PmpViewModel
    {
        /// <summary>
        /// Every Current* lookup and every clamp reads from this catalogue.
        /// </summary>
        private readonly CellCatalogueService _catalogue;

        public PmpViewModel(CellCatalogueService catalogue)
        {
            // Rejected here, so no later lookup needs its own null check.
            _catalogue = catalogue ?? throw new ArgumentNullException(nameof(catalogue));
        }

        // ── Cell selection indices ────────────────────────────────────────────────

        public short CompanyIndex { get; set; }
        public short CountryIndex { get; set; }
        public short ChemistryIndex { get; set; }
        public short FormIndex { get; set; }
        public short CapacityIndex { get; set; }

        // ── Mode and requirements ─────────────────────────────────────────────────

        public PmpMode Mode { get; set; }
        /// <summary>
        /// These defaults match the fallbacks in Load; keep the two in step.
        /// </summary>
        public double ReqVoltage { get; set; } = 12.0;
        public double ReqCapacity { get; set; } = 20.0;

        // ── Electrical config ─────────────────────────────────────────────────────

        public int SeriesCount { get; set; } = 1;
        /// <summary>
        /// Both counts start at 1, so TotalCells starts at 1.
        /// </summary>
        public int ParallelCount { get; set; } = 1;

        /// <summary>Total cells = SeriesCount × ParallelCount.</summary>
        public int TotalCells => SeriesCount * ParallelCount;

        // ── Calculated outputs (read-only, set by Recalculate) ────────────────────

        public CellSpec Cell { get; private set; }
        /// <summary>
        /// Starts as Empty, so callers never see null before the first Recalculate.
        /// </summary>
        public PackOutput PackOutput { get; private set; } = PackOutput.Empty;

        // ── Layout ────────────────────────────────────────────────────────────────

        /// <summary>All valid layout options for the current TotalCells, refreshed by Recalculate().</summary>
        public IReadOnlyList<LayoutOption> LayoutOptions { get; private set; } = new List<LayoutOption>();

        /// <summary>Index selected in the layout dropdown.</summary>
        public int SelectedLayoutIndex { get; set; }

        /// <summary>The currently selected layout, or null if LayoutOptions is empty.</summary>
        public LayoutOption SelectedLayout => GetLayoutAt(SelectedLayoutIndex);

        // ── Derived helpers ───────────────────────────────────────────────────────

        public CompanyDefinition CurrentCompany => _catalogue.GetCompany(CompanyIndex);
        /// <summary>
        /// These lookups use the indices exactly as set; only Recalculate clamps them into range.
        /// </summary>
        public CountryDefinition CurrentCountry => _catalogue.GetCountry(CompanyIndex, CountryIndex);
        public ChemistryDefinition CurrentChemistry => _catalogue.GetChemistry(CompanyIndex, CountryIndex, ChemistryIndex);
        public FormDefinition CurrentForm => _catalogue.GetForm(CompanyIndex, CountryIndex, ChemistryIndex, FormIndex);

        // ── Dropdown change handlers ─────────────────────────────────────────────

        public void OnCompanyChanged()
        {
            // The lower indices referred to the previous company's lists, so each level below the
            // changed one restarts at its first entry.
            CountryIndex = 0;
            ChemistryIndex = 0;
            FormIndex = 0;
            CapacityIndex = 0;
        }

        public void OnCountryChanged()
        {
            ChemistryIndex = 0;
            FormIndex = 0;
            CapacityIndex = 0;
        }

        public void OnChemistryChanged()
        {
            FormIndex = 0;
            CapacityIndex = 0;
        }

        public void OnFormChanged()
        {
            CapacityIndex = 0;
        }

        // ── Recalculate ──────────────────────────────────────────────────────────

        /// <summary>
        /// Rebuilds Cell, SeriesCount, ParallelCount, and PackOutput from the current
        /// selections and requirements. Pure C# — no SolidWorks API access.
        /// </summary>
        public void Recalculate()
        {
            // With an empty catalogue, Cell, PackOutput and LayoutOptions keep their old values
            // (Cell stays null on a first run). Clamp would turn every index into 0, which is
            // still not valid in an empty list.
            if (_catalogue.Companies.Count == 0)
                return;

            // Clamped before BuildSpec so every index is in range for the lists it selects from.
            ClampIndices();
            Cell = _catalogue.BuildSpec(
                CompanyIndex, CountryIndex, ChemistryIndex, FormIndex, CapacityIndex);

            // In AssemblyDesign mode, the series and parallel counts come from the requirements
            // and overwrite any counts the user set. In other modes, the user's counts are used as
            // given.
            if (Mode == PmpMode.AssemblyDesign)
            {
                var electrical = ElectricalConfigCalculator.Calculate(
                    new PackRequirements(ReqVoltage, ReqCapacity), Cell, CurrentChemistry.NominalVoltage);
                SeriesCount = electrical.SeriesCount;
                ParallelCount = electrical.ParallelCount;
                PackOutput = ElectricalConfigCalculator.CalculateOutput(
                    Cell, electrical, CurrentChemistry.NominalVoltage);
            }
            else
            {
                PackOutput = ElectricalConfigCalculator.CalculateOutput(
                    Cell, new ElectricalConfig(SeriesCount, ParallelCount), CurrentChemistry.NominalVoltage);
            }

            // Refresh layout options for the current cell count
            LayoutOptions       = PhysicalLayoutCalculator.GetOptions(TotalCells);
            // An index that is still in range is kept, even though the list behind it may have
            // changed.
            if (SelectedLayoutIndex >= LayoutOptions.Count)
                SelectedLayoutIndex = 0;
        }

        // ── Load / Save ──────────────────────────────────────────────────────────

        /// <summary>
        /// Populates the view model from a saved BatteryPackGeneralInfo and rebuilds
        /// the calculated outputs. Returns false if the cell cannot be resolved.
        /// </summary>
        public bool Load(BatteryPackGeneralInfo info)
        {
            // A null info or a null cell gives false before any property changes.
            if (info?.CellSpec == null)
                return false;

            int ci, co, ch, f, ca;
            // An unresolved cell also returns before anything is assigned, so a failed load leaves
            // the current state untouched.
            if (!_catalogue.TryResolveIndices(info.CellSpec, out ci, out co, out ch, out f, out ca))
                return false;

            CompanyIndex = (short)ci;
            CountryIndex = (short)co;
            ChemistryIndex = (short)ch;
            FormIndex = (short)f;
            CapacityIndex = (short)ca;
            Mode = info.Mode;
            // Missing requirements or config fall back to the same defaults as a new view model.
            ReqVoltage = info.PackRequirements?.Voltage ?? 12.0;
            ReqCapacity = info.PackRequirements?.Capacity ?? 20.0;
            SeriesCount = info.ElectricalConfig?.SeriesCount ?? 1;
            ParallelCount = info.ElectricalConfig?.ParallelCount ?? 1;
            // Reset before Recalculate so an old selection is not kept against the new option
            // list.
            SelectedLayoutIndex = 0;

            // Must run before matching, because LayoutOptions depends on TotalCells. In
            // AssemblyDesign mode it also replaces the loaded series and parallel counts.
            Recalculate();
            // The last matching option wins. With no match, or a null Layout (the lifted == gives
            // false), the index stays 0.
            for (int i = 0; i < LayoutOptions.Count; i++)
                if (LayoutOptions[i].Rows == info.Layout?.Rows && LayoutOptions[i].Columns == info.Layout?.Columns)
                    SelectedLayoutIndex = i;
            return true;
        }

        /// <summary>
        /// Returns a snapshot of the current state as a BatteryPackGeneralInfo.
        /// </summary>
        public BatteryPackGeneralInfo ToGeneralInfo()
        {
            // Cell and PackOutput come from the last Recalculate; SelectedLayout is null when
            // there are no layout options.
            return new BatteryPackGeneralInfo(
                Mode,
                Cell,
                new ElectricalConfig(SeriesCount, ParallelCount),
                new PackRequirements(ReqVoltage, ReqCapacity),
                PackOutput,
                SelectedLayout);
        }

        /// <summary>
        /// Returns the current requirements as a Core object.
        /// </summary>
        public PackRequirements GetRequirements()
        {
            return new PackRequirements(ReqVoltage, ReqCapacity);
        }

        // ── Private ──────────────────────────────────────────────────────────────

        private void ClampIndices()
        {
            CompanyIndex = Clamp(CompanyIndex, _catalogue.Companies.Count);
            // Order matters: each Current* lookup uses the indices clamped on the lines above it.
            CountryIndex = Clamp(CountryIndex, CurrentCompany.Countries.Count);
            ChemistryIndex = Clamp(ChemistryIndex, CurrentCountry.Chemistries.Count);
            FormIndex = Clamp(FormIndex, CurrentChemistry.Forms.Count);
            CapacityIndex = Clamp(CapacityIndex, CurrentForm.Capacities.Count);
        }

        /// <summary>
        /// Example: index 5 with count 3 gives 2, and -1 gives 0. A count of 0 gives 0, which is
        /// still not a valid index.
        /// </summary>
        private static short Clamp(short index, int count)
        {
            if (count == 0) return 0;
            // The result never exceeds the incoming short, so the cast back cannot overflow.
            return (short)Math.Max(0, Math.Min(index, count - 1));
        }

        private LayoutOption GetLayoutAt(int index)
        {
            if (LayoutOptions.Count == 0) return null;
            // An out-of-range index is clamped instead of throwing, e.g. 7 with 3 options gives
            // option 2.
            int safe = Math.Max(0, Math.Min(index, LayoutOptions.Count - 1));
            return LayoutOptions[safe];
        }
    }
}
