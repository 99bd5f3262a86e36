// Stand-in for the Xbox 360 controllers, which these machines lack. It starts the real game,
// attaches two SDL virtual game controllers (MonoGame reads them as pads One and Two) and sets
// their buttons and left stick from the keyboard each frame, one key set per pad. Program.Main
// stays the start for a player with real pads.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    /// <summary>An SDL virtual game controller, seen by GamePad.GetState as the next PlayerIndex.</summary>
    public class VirtualPad
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        // SDL's game controller button order.
        static readonly Buttons[] order = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        readonly IntPtr joystick;

        /// <summary>Call after the Game is created (its constructor starts SDL).</summary>
        public VirtualPad()
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, order.Length, 0));
        }

        public void Set(Buttons button, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(order, button), (byte)(down ? 1 : 0));
        }

        /// <summary>The left stick, -1 to 1 on each axis, up positive as in GamePadThumbSticks.</summary>
        public void SetStick(float x, float y)
        {
            SDL_JoystickSetVirtualAxis(joystick, 0, (short)(x * 32767));
            SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-y * 32767));
        }
    }

    /// <summary>Sets each pad from its keys every frame.</summary>
    public class KeyboardPad : GameComponent
    {
        // Per pad: stick up, left, down, right; D-pad up, left, down, right; A, B, X, Y, LB, RB, Start.
        static readonly Keys[][] keys =
        {
            new[] { Keys.W, Keys.A, Keys.S, Keys.D, Keys.T, Keys.F, Keys.G, Keys.H, Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Q, Keys.E, Keys.Tab },
            new[] { Keys.I, Keys.J, Keys.K, Keys.L, Keys.Up, Keys.Left, Keys.Down, Keys.Right, Keys.N, Keys.M, Keys.OemComma, Keys.OemPeriod, Keys.U, Keys.O, Keys.Enter },
        };
        static readonly Buttons[] buttons = { Buttons.DPadUp, Buttons.DPadLeft, Buttons.DPadDown, Buttons.DPadRight,
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.Start };

        readonly VirtualPad[] pads;

        public KeyboardPad(Game game) : base(game)
        {
            pads = new[] { new VirtualPad(), new VirtualPad() };
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState k = Keyboard.GetState();
            for (int p = 0; p < pads.Length; p++)
            {
                Keys[] key = keys[p];
                pads[p].SetStick((k.IsKeyDown(key[3]) ? 1 : 0) - (k.IsKeyDown(key[1]) ? 1 : 0), (k.IsKeyDown(key[0]) ? 1 : 0) - (k.IsKeyDown(key[2]) ? 1 : 0));
                for (int b = 0; b < buttons.Length; b++)
                    pads[p].Set(buttons[b], k.IsKeyDown(key[4 + b]));
            }
        }

        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new KeyboardPad(game));
                game.Run();
            }
        }
    }
}
