namespace BatteryPack.Core
{
    /// <summary>How the page computes: design (output gives S and P) or analyse (S and P give output).</summary>
    public enum PmpMode
    {
        AssemblyDesign,
        Analyse
    }

    /// <summary>The battery-pack spec stored on a document.</summary>
    public sealed class BatteryPackGeneralInfo
    {
        /// <summary>
        /// Every part is set once here and has no setter, so a changed spec needs a new instance.
        /// </summary>
        public BatteryPackGeneralInfo(PmpMode mode, CellSpec cellSpec, ElectricalConfig electricalConfig,
                                      PackRequirements packRequirements, PackOutput packOutput, LayoutOption layout)
        {
            Mode = mode;
            CellSpec = cellSpec;
            ElectricalConfig = electricalConfig;
            PackRequirements = packRequirements;
            // PackOutput is stored as given; nothing here recomputes it from CellSpec and
            // ElectricalConfig.
            PackOutput = packOutput;
            Layout = layout;
        }

        public PmpMode Mode { get; }
        public CellSpec CellSpec { get; }
        public ElectricalConfig ElectricalConfig { get; }
        public PackRequirements PackRequirements { get; }
        public PackOutput PackOutput { get; }
        public LayoutOption Layout { get; }
    }
}
