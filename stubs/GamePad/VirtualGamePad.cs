// Stand-in for one Xbox controller, for machines that have none. It attaches a virtual game
// controller with SDL2's virtual joystick inside the game's own process, on the SDL library that
// MonoGame has loaded, and presses and releases its buttons. The game reads it as pad One.
// Started as a .NET startup hook (DOTNET_STARTUP_HOOKS), it reads one button name a line from
// standard input; tests call Attach, Press and Release themselves.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

public static unsafe class VirtualGamePad
{
    /// <summary>
    /// SDL's game controller button order; Up, Down, Left and Right are the d-pad.
    /// </summary>
    static readonly string[] buttonNames = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick",
        "LeftShoulder", "RightShoulder", "Up", "Down", "Left", "Right" };
    const uint SDL_INIT_GAMECONTROLLER = 0x2000;
    const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

    static IntPtr sdl, joystick;

    /// <summary>
    /// Waits until the game has loaded and initialised SDL, then attaches the controller.
    /// </summary>
    public static void Attach()
    {
        while ((sdl = LoadedSdl()) == IntPtr.Zero
            || (((delegate* unmanaged<uint, uint>)Export("SDL_WasInit"))(SDL_INIT_GAMECONTROLLER) & SDL_INIT_GAMECONTROLLER) == 0)
            Thread.Sleep(50);
        int index = ((delegate* unmanaged<int, int, int, int, int>)Export("SDL_JoystickAttachVirtual"))(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, buttonNames.Length, 0);
        joystick = ((delegate* unmanaged<int, IntPtr>)Export("SDL_JoystickOpen"))(index);
        if (joystick == IntPtr.Zero)
            throw new InvalidOperationException("SDL could not attach the virtual controller.");
    }

    public static void Press(string button)
    {
        Set(button, 1);
    }

    public static void Release(string button)
    {
        Set(button, 0);
    }

    static void Set(string button, byte value)
    {
        int index = Array.FindIndex(buttonNames, name => name.Equals(button, StringComparison.OrdinalIgnoreCase));
        if (index < 0)
            throw new ArgumentException("No button named " + button + "; the buttons are " + string.Join(", ", buttonNames));
        ((delegate* unmanaged<IntPtr, int, byte, int>)Export("SDL_JoystickSetVirtualButton"))(joystick, index, value);
        ((delegate* unmanaged<void>)Export("SDL_JoystickUpdate"))();
    }

    /// <summary>
    /// The SDL library that the game has mapped into this process, or zero before it has.
    /// </summary>
    static IntPtr LoadedSdl()
    {
        string path = File.ReadLines("/proc/self/maps")
            .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(fields => fields.Length > 5 && Path.GetFileName(fields[5]).StartsWith("libSDL2-2.0.so"))
            .Select(fields => fields[5]).FirstOrDefault();
        return path == null ? IntPtr.Zero : NativeLibrary.Load(path);
    }

    static IntPtr Export(string name)
    {
        return NativeLibrary.GetExport(sdl, name);
    }
}

/// <summary>
/// Run by the runtime before the game's Main: types each line of standard input as a button
/// press, held for 220 ms so that Level select's 200 ms poll sees it.
/// </summary>
internal class StartupHook
{
    public static void Initialize()
    {
        new Thread(() =>
        {
            VirtualGamePad.Attach();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    VirtualGamePad.Press(line.Trim());
                    Thread.Sleep(220);
                    VirtualGamePad.Release(line.Trim());
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }) { IsBackground = true }.Start();
    }
}
