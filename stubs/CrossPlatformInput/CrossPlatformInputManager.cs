// Stand-in for Unity Standard Assets' CrossPlatformInputManager: named virtual axes that keep the
// values set on them.
using System;
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public readonly string name;
            internal float value;

            /// <summary>
            /// This stub drops matchWithInputManager, while the Standard Assets axis keeps it as a
            /// property.
            /// </summary>
            public VirtualAxis(string name, bool matchWithInputManager) { this.name = name; }

            public void Remove() { UnRegisterVirtualAxis(name); }
        }

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name)) throw new ArgumentException("axis " + axis.name + " is registered already");
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }

        public static void SetAxis(string name, float value)
        {
            if (!axes.ContainsKey(name)) throw new ArgumentException("no axis " + name);
            axes[name].value = value;
        }

        public static float GetAxis(string name) { return axes.TryGetValue(name, out VirtualAxis a) ? a.value : 0f; }
    }
}
