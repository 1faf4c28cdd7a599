// Stand-in for CnControls' on-screen buttons: the host presses a button by name, and GetButtonDown of
// that name is true during the next frame only.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls {
    public static class CnInputManager {
        static readonly Dictionary<string, int> pressedFor = new Dictionary<string, int>();

        public static void PressButton (string buttonName) => pressedFor[buttonName] = Time.frameCount + 1;

        public static bool GetButtonDown (string buttonName) => pressedFor.TryGetValue(buttonName, out int f) && f == Time.frameCount;
    }
}
