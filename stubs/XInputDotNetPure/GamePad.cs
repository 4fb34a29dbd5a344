// Stand-in for XInputDotNetPure, the pads' driver: SetVibration keeps each pad's motor values (a device
// cannot be had here); the host reads them back.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public struct GamePadState { }

    public static class GamePad
    {
        static readonly Dictionary<PlayerIndex, (float left, float right)> motors = new Dictionary<PlayerIndex, (float, float)>();

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => motors[playerIndex] = (leftMotor, rightMotor);

        // Host: the motor values last set on a pad.
        public static (float left, float right) Motors(PlayerIndex playerIndex) => motors.TryGetValue(playerIndex, out var m) ? m : (0, 0);

        internal static void Reset() => motors.Clear();
    }
}
