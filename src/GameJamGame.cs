/*
 * Runs the game. It sets up a multisampled window with a depth-stencil buffer, builds two backdrop
 * panels from the square and circle textures, and parents the circle panel to the square one. Each
 * frame, the arrow keys pan the camera sideways and both panels are drawn with alpha blending.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace GameJam
{
	public class GameJamGame : Microsoft.Xna.Framework.Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		Texture2D SquareTexture2D;
		Texture2D CircleTexture2D;
		Backdrop BackdropA;
		Backdrop BackdropB;
		Backdrop BackdropC;
		Backdrop BackdropD;
		Backdrop BackdropE;

		public GameJamGame()
		{
			graphics = new GraphicsDeviceManager (this);
			graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
			graphics.PreferMultiSampling = true;
			// MonoGame asks for 32 samples before a device exists, which Mesa and most drivers lack.
			graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
			Content.RootDirectory = "Content";	            
		}

		protected override void Initialize()
		{
			base.Initialize ();
		}

		protected override void LoadContent() 
		{
			spriteBatch = new SpriteBatch (GraphicsDevice);
			SquareTexture2D = Content.Load<Texture2D>("Square");
			CircleTexture2D = Content.Load<Texture2D>("Circle");
			BackdropA = new Backdrop(Content.Load<Effect>("BackdropEffect"), new[]{ SquareTexture2D }, 0.0f);
			BackdropB = new Backdrop(Content.Load<Effect>("BackdropEffect"), new[]{ CircleTexture2D }, 1.0f);
			// B's world matrix becomes its own translation times A's, so moving A carries B along.
			// With A at depth 0, B sits at z = -1.
			BackdropB.Transform.ParentTransform = BackdropA.Transform;
		}

		protected override void UnloadContent()
		{
			
		}

		/// <summary>
		/// Horizontal camera offset. Each update with an arrow key held shifts it by 0.05, so at 60
		/// updates a second it moves 3 units.
		/// </summary>
		float X = 0.0f;
		protected override void Update(GameTime gameTime)
		{
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed) Exit();
			if (Keyboard.GetState().IsKeyDown(Keys.Left))
			{
				X -= 0.05f;
			}
			if (Keyboard.GetState().IsKeyDown(Keys.Right))
			{
				X += 0.05f;
			}		
			
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.CornflowerBlue);
			// The eye is one unit along +Z from the origin. Eye and target shift together by X, so
			// the camera pans without turning.
			var View = Matrix.CreateLookAt (Vector3.Backward + Vector3.Right * X, Vector3.Zero + Vector3.Right * X, Vector3.Up);
			var Projection = Matrix.CreatePerspectiveFieldOfView (MathHelper.PiOver4, GraphicsDevice.Viewport.AspectRatio, 0.01f, 1024.0f);
			// Alpha blending lets the transparent parts of the front texture show the panel behind
			// it, so that panel is drawn first.
			GraphicsDevice.BlendState = BlendState.AlphaBlend;
			// With culling off, the quad shows whatever its vertex winding and whichever side
			// faces the camera.
			GraphicsDevice.RasterizerState = RasterizerState.CullNone;
			BackdropB.Draw (View, Projection);
			BackdropA.Draw (View, Projection);
			
			base.Draw(gameTime);
		}
	}
}
