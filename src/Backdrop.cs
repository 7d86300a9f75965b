/*
 * Draws a textured unit square in 3D. The constructor places it depth units along Vector3.Forward,
 * and Draw loads the World, View and Projection matrices into the effect, applies its passes, then
 * renders the shared four vertices as a two-triangle strip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameJam
{
	internal class Backdrop
	{
		/// <summary>
		/// Corners span 0 to 1 in x and y, and v is flipped so the top edge (y = 1) samples v = 0.
		/// </summary>
		static VertexPositionTexture[] VertexPositionTextures = new VertexPositionTexture[]{
			new VertexPositionTexture( Vector3.UnitY, Vector2.Zero ),
			new VertexPositionTexture( Vector3.UnitY + Vector3.UnitX, Vector2.UnitX ),
			new VertexPositionTexture( Vector3.Zero, Vector2.UnitY ),
			new VertexPositionTexture( Vector3.UnitX, Vector2.One )
		};
		Texture2D[] Texture2Ds;
		public Transform Transform{ get; private set; }
		public Effect Effect{ get; set; }

		public Backdrop(Effect effect, Texture2D[] texture2Ds, float depth)
		{
			Effect = effect;
			Texture2Ds = texture2Ds;
			Transform = new Transform ();
			Transform.TranslationVector = Vector3.Forward * depth;
		}

		public void Draw(Matrix view, Matrix projection)
		{
			// Only the first texture is bound, to slot 0, so the array needs at least one entry.
			Texture2Ds [0].GraphicsDevice.Textures [0] = Texture2Ds [0];
			Effect.Parameters ["World"].SetValue (Transform.WorldMatrix);
			Effect.Parameters ["View"].SetValue (view);
			Effect.Parameters ["Projection"].SetValue(projection);
			foreach(var pass in Effect.CurrentTechnique.Passes)
			{
				pass.Apply ();
			}
			Texture2Ds [0].GraphicsDevice.DrawUserPrimitives (PrimitiveType.TriangleStrip, VertexPositionTextures, 0, 2);
		}
	}
}
