using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace GameJam.Tests
{
	/// <summary>
	/// Runs the real game once, as Program does, under Xvfb: MonoGame's DesktopGL cannot start a second
	/// Game in a process once the first is disposed. A component drives it frame by frame: it reads the
	/// back buffer, holds the Right arrow, reads it again, then holds the gamepad's Back button.
	/// </summary>
	public class GameRun : DrawableGameComponent
	{
		const string SDL = "libSDL2-2.0.so.0";
		[DllImport (SDL)] static extern int SDL_PushEvent (int[] sdlEvent);
		[DllImport (SDL)] static extern int SDL_JoystickAttachVirtual (int type, int axes, int buttons, int hats);
		[DllImport (SDL)] static extern IntPtr SDL_JoystickOpen (int deviceIndex);
		[DllImport (SDL)] static extern int SDL_JoystickSetVirtualButton (IntPtr joystick, int button, byte value);

		const int PanFrames = 10;
		const int QuitFrames = 300;
		int Frame;
		public Color[] Start;
		public Color[] Panned;
		public int Width;
		public bool TimedOut;

		public GameRun () : base (new GameJamGame ())
		{
			using (Game)
			{
				Game.Components.Add (this);
				Game.Run ();
			}
		}

		public override void Draw (GameTime gameTime)
		{
			Frame++;
			if (Frame == 3)
			{
				Start = BackBuffer ();
				// SDL_KEYDOWN, pressed, with the Right arrow's scancode and keycode.
				SDL_PushEvent (new[]{ 0x300, 0, 0, 1, 79, 0x4000004F, 0, 0, 0, 0, 0, 0, 0, 0 });
			}
			else if (Frame == 3 + PanFrames)
			{
				Panned = BackBuffer ();
				// A virtual game controller, whose button 4 is Back under SDL's automatic mapping.
				var Joystick = SDL_JoystickOpen (SDL_JoystickAttachVirtual (1, 6, 15, 0));
				SDL_JoystickSetVirtualButton (Joystick, 4, 1);
			}
			else if (Frame == 3 + PanFrames + QuitFrames)
			{
				TimedOut = true;
				Game.Exit ();
			}
		}

		Color[] BackBuffer ()
		{
			Width = GraphicsDevice.PresentationParameters.BackBufferWidth;
			var Pixels = new Color[Width * GraphicsDevice.PresentationParameters.BackBufferHeight];
			GraphicsDevice.GetBackBufferData (Pixels);
			return Pixels;
		}
	}

	public class GameJamGameTests : IClassFixture<GameRun>
	{
		static readonly Color Square = new Color (255, 140, 0);
		readonly GameRun Run;

		public GameJamGameTests (GameRun run)
		{
			Run = run;
		}

		[Fact]
		public void DrawsTheSquareInTheUpperRightQuarterOnCornflowerBlue ()
		{
			Assert.Equal (Square, Run.Start[120 * Run.Width + 600]);
			Assert.Equal (Color.CornflowerBlue, Run.Start[360 * Run.Width + 400]);
		}

		[Fact]
		public void HeldRightArrowSlidesTheSquareLeftOfTheCentre ()
		{
			Assert.Equal (Color.CornflowerBlue, Run.Start[120 * Run.Width + 390]);
			Assert.Equal (Square, Run.Panned[120 * Run.Width + 390]);
		}

		[Fact]
		public void GamePadBackQuits ()
		{
			Assert.False (Run.TimedOut);
		}
	}
}
