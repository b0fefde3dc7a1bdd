using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Evacuation;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// Runs the game as the program does, frame by frame, with virtual Xbox pads (SDL's virtual joysticks)
/// in place of a controller, and the storage stand-in pointed at a folder of the test's own.
/// </summary>
public sealed class GameDriver : IDisposable
{
    /// <summary>
    /// Sequential layout mirrors SDL's virtual joystick description field for field, so the fields
    /// must not be reordered or resized.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct VirtualJoystick
    {
        public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
        public uint button_mask, axis_mask;
        public IntPtr name, userdata, update, setplayer, rumble, rumbletrig, setled, sendeffect;
    }
    /// <summary>
    /// SDL2's Linux library name; the virtual pads exist only where it loads.
    /// </summary>
    const string Sdl = "libSDL2-2.0.so.0";
    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystick joystick);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(Sdl)] static extern int SDL_GameControllerAddMapping(string mapping);

    // An Xbox pad as SDL maps it: buttons in this order, then the axes LX, LY, RX, RY, LT, RT.
    static readonly Buttons[] ButtonOrder = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
        Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
    /// <summary>
    /// Registers the virtual pad as a game controller, with button n and axis n in the order of
    /// ButtonOrder and the axis list above.
    /// </summary>
    const string Mapping = "ff0029785e0400008e02000000007602,Virtual Pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6," +
        "leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14," +
        "leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,";

    public readonly Game1 Game = new Game1();
    public readonly string SaveFolder;
    readonly IntPtr[] pads;
    readonly Action pumpEvents; // MonoGame's SDL event loop, which Game.RunOneFrame does not run

    public GameDriver(int padCount = 1, string saveFolder = null)
    {
        // Each driver gets its own temporary folder, so the profiles of different tests never
        // meet.
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("evacuation").FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
        // Each RunOneFrame then runs one update at once, with no waiting for the clock and no
        // sleep while the window is inactive.
        Game.IsFixedTimeStep = false;
        Game.InactiveSleepTime = TimeSpan.Zero;
        // Reaches MonoGame's private Platform field and its SdlRunLoop method by name, so renaming
        // either in MonoGame breaks this.
        object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
        pumpEvents = (Action)Delegate.CreateDelegate(typeof(Action), platform, "SdlRunLoop");
        // The first frame starts the game and its SDL before any mapping or joystick is added.
        Frames(1);
        SDL_GameControllerAddMapping(Mapping);
        pads = new IntPtr[padCount];
        for (int i = 0; i < padCount; i++)
        {
            // The masks give one bit to each of the 15 buttons (0x7fff) and the 6 axes (0x3f).
            var joystick = new VirtualJoystick { version = 1, type = 2, naxes = 6, nbuttons = 15, vendor_id = 0x045e, product_id = 0x028e,
                button_mask = 0x7fff, axis_mask = 0x3f, name = Marshal.StringToHGlobalAnsi("Virtual Pad") };
            pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtualEx(ref joystick));
            // Trigger axes read their full range, so short.MinValue means released; 0 would read
            // as half pulled.
            SDL_JoystickSetVirtualAxis(pads[i], 4, short.MinValue); // triggers at rest
            SDL_JoystickSetVirtualAxis(pads[i], 5, short.MinValue);
        }
    }

    /// <summary>Where the game saves the profile of this machine's gamer.</summary>
    public string ProfileFile => Path.Combine(SaveFolder, "Evacuation", Environment.UserName + "_PlayerProfile.sav");

    /// <summary>Saves a profile as the game does, for the game to load at Press Start.</summary>
    public void WriteProfile(Game1.SaveGameData profile)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(ProfileFile));
        using (FileStream file = File.Create(ProfileFile))
            new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(file, profile);
    }

    public Game1.SaveGameData ReadProfile()
    {
        using (FileStream file = File.OpenRead(ProfileFile))
            return (Game1.SaveGameData)new XmlSerializer(typeof(Game1.SaveGameData)).Deserialize(file);
    }

    /// <summary>The screen the game runs now (Game1's activeGame).</summary>
    public GameState Screen => (GameState)Field("activeGame");

    public object Field(string name) => typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Game);

    /// <summary>Runs frames; only the last one is drawn, as drawing in software is slow.</summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Frame(i == count - 1);
    }

    void Frame(bool draw)
    {
        if (!draw)
            Game.SuppressDraw();
        // Events are pumped first, so the pad's state reaches the game in this frame.
        pumpEvents();
        Game.RunOneFrame();
    }

    /// <summary>Runs frames until the intro is done and the screen is a T, and returns it.</summary>
    public T RunUntil<T>(int maxFrames = 600) where T : GameState
    {
        // The intro must also be done, as a screen of the right type can appear before it ends.
        for (int i = 0; i < maxFrames && (Game.introState != Game1.IntroScreens.Done || !(Screen is T)); i++)
            Frames(1);
        return Assert.IsType<T>(Screen);
    }

    /// <summary>Holds a button of a pad down for two frames (or as many as asked), then lets it go for a few.</summary>
    public void Press(Buttons button, int pad = 0, int framesAfter = 3, int holdFrames = 2)
    {
        int index = Array.IndexOf(ButtonOrder, button);
        SDL_JoystickSetVirtualButton(pads[pad], index, 1);
        // The button is held across frames and then released, so the game sees both the press and
        // the release.
        Frames(holdFrames);
        SDL_JoystickSetVirtualButton(pads[pad], index, 0);
        Frames(framesAfter);
    }

    /// <summary>Pulls a trigger (axis 4 left, 5 right) for two frames.</summary>
    public void Trigger(int axis, int pad = 0)
    {
        SDL_JoystickSetVirtualAxis(pads[pad], axis, short.MaxValue);
        Frames(2);
        SDL_JoystickSetVirtualAxis(pads[pad], axis, short.MinValue);
        Frames(3);
    }

    /// <summary>Holds a trigger (axis 4 left, 5 right) down, or lets it go, until told otherwise.</summary>
    public void HoldTrigger(int axis, bool down, int pad = 0)
    {
        SDL_JoystickSetVirtualAxis(pads[pad], axis, down ? short.MaxValue : short.MinValue);
        Frames(1);
    }

    /// <summary>Holds the left stick at (x, y), y up as the game reads it, for some frames, then lets it go.</summary>
    public void Stick(float x, float y, int frames, int pad = 0)
    {
        SDL_JoystickSetVirtualAxis(pads[pad], 0, (short)(x * short.MaxValue));
        // SDL's Y axis grows downwards, so y is negated to make a positive y mean up.
        SDL_JoystickSetVirtualAxis(pads[pad], 1, (short)(-y * short.MaxValue));
        Frames(frames);
        SDL_JoystickSetVirtualAxis(pads[pad], 0, 0);
        SDL_JoystickSetVirtualAxis(pads[pad], 1, 0);
        Frames(1);
    }

    /// <summary>Walks the active character to (x, z) with the left stick, as a player steers it.</summary>
    public void WalkTo(float x, float z, int maxFrames = 1000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            Microsoft.Xna.Framework.Vector3 position = Screen.activePC.position;
            var way = new Microsoft.Xna.Framework.Vector2(x - position.X, z - position.Z);
            // Stops within one unit of the target; this also avoids normalising a zero vector.
            if (way.Length() < 1)
                break;
            way.Normalize();
            SDL_JoystickSetVirtualAxis(pads[0], 0, (short)(way.X * short.MaxValue));
            SDL_JoystickSetVirtualAxis(pads[0], 1, (short)(way.Y * short.MaxValue)); // SDL's Y grows downwards, as Z does
            Frame(false);
        }
        SDL_JoystickSetVirtualAxis(pads[0], 0, 0);
        SDL_JoystickSetVirtualAxis(pads[0], 1, 0);
        Frames(1);
    }

    /// <summary>From the start to the main menu, with Start on pad 0.</summary>
    public MainMenu ToMainMenu()
    {
        RunUntil<PressStart>();
        // Seeded after PressStart and before Start, so that every run builds the same city and
        // crowds.
        Game1.r = new Random(1); // the same cities and crowds on every run
        Character.r2 = new Random(2);
        Press(Buttons.Start);
        return RunUntil<MainMenu>();
    }

    public void Dispose()
    {
        // MonoGame shuts OpenAL down with its game, while the game's sounds keep their sources' ids and stop them when
        // they are collected, in the next game's OpenAL. Marked as not started, it stays up, and the next game takes it on.
        FieldInfo soundSystem = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
        soundSystem.SetValue(null, Enum.ToObject(soundSystem.FieldType, 0));
        Game.Dispose();
    }
}
