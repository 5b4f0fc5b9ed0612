// Stand-in for Control Freak 2's CF2Input: reads the axes and buttons from UnityEngine.Input (set by the player with Input.SetAxis/SetButton).
namespace ControlFreak2
{
    public static class CF2Input
    {
        public static float GetAxisRaw(string axisName)
        {
            return UnityEngine.Input.GetAxisRaw(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return UnityEngine.Input.GetButton(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return UnityEngine.Input.GetButtonDown(buttonName);
        }
    }
}
