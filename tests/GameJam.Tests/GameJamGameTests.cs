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
	/// back buffer, reads it again with the Square's texels clear, holds the Right arrow, reads it again,
	/// then holds the gamepad's Back button.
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
		public Color[] SeeThrough;
		public Color[] Panned;
		public int Width;
		public int Height;
		Color[] OpaqueSquare;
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
			var Square = Game.Content.Load<Texture2D> ("Square");
			if (Frame == 3)
			{
				Start = BackBuffer ();
				OpaqueSquare = new Color[Square.Width * Square.Height];
				Square.GetData (OpaqueSquare);
				Square.SetData (new Color[OpaqueSquare.Length]);
			}
			else if (Frame == 4)
			{
				SeeThrough = BackBuffer ();
				Square.SetData (OpaqueSquare);
				// SDL_KEYDOWN, pressed, with the Right arrow's scancode and keycode.
				SDL_PushEvent (new[]{ 0x300, 0, 0, 1, 79, 0x4000004F, 0, 0, 0, 0, 0, 0, 0, 0 });
			}
			else if (Frame == 4 + PanFrames)
			{
				Panned = BackBuffer ();
				// A virtual game controller, whose button 4 is Back under SDL's automatic mapping.
				var Joystick = SDL_JoystickOpen (SDL_JoystickAttachVirtual (1, 6, 15, 0));
				SDL_JoystickSetVirtualButton (Joystick, 4, 1);
			}
			else if (Frame == 4 + PanFrames + QuitFrames)
			{
				TimedOut = true;
				Game.Exit ();
			}
		}

		Color[] BackBuffer ()
		{
			Width = GraphicsDevice.PresentationParameters.BackBufferWidth;
			Height = GraphicsDevice.PresentationParameters.BackBufferHeight;
			var Pixels = new Color[Width * Height];
			GraphicsDevice.GetBackBufferData (Pixels);
			return Pixels;
		}
	}

	public class GameJamGameTests : IClassFixture<GameRun>
	{
		static readonly Color Square = new Color (255, 140, 0);
		static readonly Color Circle = new Color (40, 160, 60);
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
		public void TheCircleShowsThroughTheSquaresClearTexels ()
		{
			Assert.Equal (Circle, Run.SeeThrough[120 * Run.Width + 500]);
		}

		[Fact]
		public void TheCircleIsAsWideOnScreenAsItIsTall ()
		{
			// One unit seen from two units away, sized by the 45° vertical field of view.
			var Side = Run.Height / 2 / (2 * MathF.Tan (MathHelper.PiOver4 / 2));
			var Row = (Run.Height / 2 - 20) * Run.Width + Run.Width / 2;
			Assert.Equal (Circle, Run.SeeThrough[Row + (int)(Side * 0.95f)]);
			Assert.Equal (Color.CornflowerBlue, Run.SeeThrough[Row + (int)(Side * 1.05f)]);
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
