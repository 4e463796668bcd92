// STAND-IN for a SolidWorks assembly document and its components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorks.StandIn
{
    /// <summary>An assembly that keeps its components; it is its own feature manager, view and extension.</summary>
    public sealed class StandInAssembly : ModelDoc2, AssemblyDoc, FeatureManager, IModelView, ModelDocExtension
    {
        private readonly Dictionary<string, int> _instanceCounts = new Dictionary<string, int>();

        public List<StandInComponent> Components { get; } = new List<StandInComponent>();

        public bool EnableFeatureTree { get; set; } = true;
        public bool EnableGraphicsUpdate { get; set; } = true;
        public FeatureManager FeatureManager => this;
        public object ActiveView => this;
        public ModelDocExtension Extension => this;

        public new int GetType()
        {
            return (int)swDocumentTypes_e.swDocASSEMBLY;
        }

        /// <summary>
        /// ToplevelOnly is ignored, so every stored component is returned. SolidWorks gives only
        /// top-level components when it is true, and also the components inside subassemblies when
        /// it is false.
        /// </summary>
        public object GetComponents(bool ToplevelOnly)
        {
            return Components.Cast<object>().ToArray();
        }

        /// <summary>
        /// Adds one component per path, named "&lt;file name&gt;-&lt;n&gt;", with its 16-value transform.
        /// Adds nothing and returns null when a file does not exist.
        /// </summary>
        public object AddComponents3(object Names, object Transforms, object CoordinateSystemNames)
        {
            var paths = (string[])Names;
            var transforms = (double[])Transforms;
            if (paths.Any(p => !File.Exists(p)))
                return null;

            var added = new List<object>();
            for (int i = 0; i < paths.Length; i++)
            {
                string name = Path.GetFileNameWithoutExtension(paths[i]);
                int n;
                _instanceCounts.TryGetValue(name, out n);
                _instanceCounts[name] = ++n;
                var component = new StandInComponent(name + "-" + n, paths[i], transforms.Skip(i * 16).Take(16).ToArray());
                Components.Add(component);
                added.Add(component);
            }
            return added.ToArray();
        }

        public void ClearSelection2(bool All)
        {
            Components.ForEach(c => c.Selected = false);
        }

        public bool DeleteSelection2(int Options)
        {
            return Components.RemoveAll(c => c.Selected) > 0;
        }

        /// <summary>
        /// This is empty here, whereas SolidWorks zooms the active view to fit the whole model.
        /// </summary>
        public void ViewZoomtofit2()
        {
        }
    }

    public sealed class StandInComponent : Component2
    {
        internal StandInComponent(string name, string path, double[] transform)
        {
            Name2 = name;
            Path = path;
            Transform = transform;
        }

        public string Name2 { get; }
        public string Path { get; }
        public double[] Transform { get; }
        public bool Selected { get; set; }

        public bool Select4(bool Append, object Data, bool ShowPopup)
        {
            Selected = true;
            return true;
        }

        public override string ToString()
        {
            return string.Format("{0} at ({1:0.###}, {2:0.###}, {3:0.###}) m", Name2, Transform[9], Transform[10], Transform[11]);
        }
    }
}
