using System.Collections.Generic;
using System.IO;

namespace BatteryPack.Core
{
    /// <summary>One part placed in the assembly: its file and its 16-value SolidWorks transform.</summary>
    public sealed class ComponentInstance
    {
        public ComponentInstance(string path, double[] transform)
        {
            Path = path;
            Transform = transform;
        }

        public string Path { get; }

        /// <summary>Rotation (9), translation in metres (3), scale (1), unused (3).</summary>
        public double[] Transform { get; }
    }

    /// <summary>
    /// Places the S × P cells of a pack: cell (s, p) sits on a grid whose pitch is the cell's diameter.
    /// The part files are Cells/Cell_&lt;form&gt;.SLDPRT beside this assembly.
    /// </summary>
    public sealed class BatteryPackAssembly
    {
        public List<ComponentInstance> GetInstances(CellSpec cell, ElectricalConfig config)
        {
            // Part files are looked up beside this library's own file, whatever the working
            // directory is, so the Cells folder must ship next to the DLL.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(BatteryPackAssembly).Assembly.Location), "Cells");
            string partPath = Path.Combine(folder, "Cell_" + cell.FormName + ".SLDPRT");
            // The grid pitch equals the cell diameter, so neighbouring cells touch with no gap.
            double pitch = CellDiameterMetres(cell.FormName);

            var instances = new List<ComponentInstance>(config.SeriesCount * config.ParallelCount);
            for (int s = 0; s < config.SeriesCount; s++)
            {
                for (int p = 0; p < config.ParallelCount; p++)
                {
                    // Identity rotation and scale 1; s steps along X and p along Y. For an 18650
                    // (pitch 0.018 m), cell (2, 3) sits at x 0.036 m, y 0.054 m.
                    instances.Add(new ComponentInstance(partPath, new double[]
                    {
                        1, 0, 0,  0, 1, 0,  0, 0, 1,
                        s * pitch, p * pitch, 0,
                        1,
                        0, 0, 0
                    }));
                }
            }
            return instances;
        }

        // A cylindrical form code starts with the diameter in mm: 18650 is 18 mm across, 65.0 mm long.
        private static double CellDiameterMetres(string formName)
        {
            // 1000.0 keeps the division in floating point; "18650" gives 18 / 1000.0 = 0.018 m.
            // Names shorter than two characters, or not starting with two digits, throw here.
            return int.Parse(formName.Substring(0, 2)) / 1000.0;
        }
    }
}
