/*
 * Lists every rows × columns grid that holds an exact cell count, by trying each row count from 1
 * to the total and keeping those that divide it.
 */
using System.Collections.Generic;

namespace BatteryPack.Core
{
    /// <summary>A grid of cells: rows × columns.</summary>
    public sealed class LayoutOption
    {
        public LayoutOption(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }

        public int Rows { get; }
        public int Columns { get; }
    }

    /// <summary>Lists the grids that hold a number of cells exactly.</summary>
    public static class PhysicalLayoutCalculator
    {
        public static IReadOnlyList<LayoutOption> GetOptions(int totalCells)
        {
            var options = new List<LayoutOption>();
            // Options come out in rising row order: a total of 6 gives 1×6, 2×3, 3×2 and 6×1. A
            // total of zero or less gives an empty list, because the loop never runs.
            for (int rows = 1; rows <= totalCells; rows++)
            {
                if (totalCells % rows == 0)
                    options.Add(new LayoutOption(rows, totalCells / rows));
            }
            return options;
        }
    }
}
