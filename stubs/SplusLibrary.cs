// Stand-in for the processor's module runtime (namespace Crestron.Logos.SplusLibrary): the
// functions that the module files call. The runtime itself is not to be had; this is a small
// replacement.
namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        /// <summary>One character whose code is the value's low byte.</summary>
        public static string Chr(int value) { return ((char)(value & 0xFF)).ToString(); }

        /// <summary>1 for 0, else 0.</summary>
        public static int Not(int value) { return value == 0 ? 1 : 0; }

        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }
    }
}
