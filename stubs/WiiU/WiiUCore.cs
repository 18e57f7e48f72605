// Stand-in for Unity for Wii U's WiiUCore (home-menu and display-source settings, held) and the GuiTarget
// attribute that routes an OnGUI to the TV or the GamePad (nothing is drawn, so it is only a marker).
using System;

namespace UnityEngine
{
    public static class WiiUCore
    {
        public static bool homeMenuEnabled { get; set; } = true;

        public static int tvSource { get; set; }

        public static int gamePadSource { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class GuiTarget : Attribute
    {
        public enum Target
        {
            Gui840x480
        }

        public GuiTarget(Target target)
        {
            this.target = target;
        }

        internal Target target { get; }
    }
}
