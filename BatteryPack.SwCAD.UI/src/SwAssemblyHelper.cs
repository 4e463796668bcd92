/*
 * Inserts a list of component instances into the active assembly in one batch, then zooms to fit.
 * CreateAssemblyFromInstances rejects any non-assembly document, and InsertInstances flattens
 * paths and transforms into the parallel arrays AddComponents3 takes.
 */
using System;
using System.Collections.Generic;
using BatteryPack.Core;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace BatteryPack.SwCAD.UI
{
    public class SwAssemblyHelper
    {
        public static void CreateAssemblyFromInstances(
    ISldWorks sw,
    List<ComponentInstance> componentInsts)
        {
            var doc = sw.ActiveDoc as ModelDoc2;
            // With no document open, or a non-assembly one, this throws before anything is
            // inserted.
            if (doc == null || doc.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
                throw new Exception("Open an assembly first.");

            var assembly = (AssemblyDoc)doc;

            var result = InsertInstances(assembly, componentInsts);
            var inserted = new List<Component2>();
            // The result is read as either an array of components or a single one.
            var arr = result as object[];
            if (arr != null)
                foreach (var o in arr)
                    inserted.Add(o as Component2);
            else
            {
                var single = result as Component2;
                if (single != null) inserted.Add(single);
            }

            doc.ViewZoomtofit2();
        }

        private static object InsertInstances(
        AssemblyDoc assembly,
        List<ComponentInstance> instances)
        {
            int count = instances.Count;
            string[] paths = new string[count];
            double[] transforms = new double[count * 16];
            string[] configurations = new string[count];

            for (int i = 0; i < count; i++)
            {
                paths[i] = instances[i].Path;
                // Each transform fills 16 consecutive slots, so instance 2 occupies indices 32 to
                // 47.
                Array.Copy(instances[i].Transform, 0, transforms, i * 16, 16);
                // Every instance gets an empty configuration name.
                configurations[i] = "";
            }

            return assembly.AddComponents3(paths, transforms, configurations);
        }
    }
}
