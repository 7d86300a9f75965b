/*
 * Both tests check Transform.WorldMatrix by pushing points through it: one builds a parent and
 * child by hand and traces a point through both, the other links two Backdrops as the game does
 * and checks where the child's origin lands.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace GameJam.Tests
{
	public class TransformTests
	{
		[Fact]
		public void WorldMatrixScalesRotatesTranslatesThenAppliesTheParent()
		{
			var Parent = new Transform ();
			Parent.ScaleVector = new Vector3 (3.0f);
			Parent.TranslationVector = new Vector3 (0.0f, 0.0f, -1.0f);
			var Child = new Transform (Parent);
			Child.ScaleVector = new Vector3 (2.0f, 1.0f, 1.0f);
			Child.RotationQuaternion = Quaternion.CreateFromAxisAngle (Vector3.UnitZ, MathHelper.PiOver2);
			Child.TranslationVector = new Vector3 (1.0f, 0.0f, 0.0f);

			// (1,0,0) scaled to (2,0,0), turned to (0,2,0), moved to (1,2,0), then scaled by 3 and moved back.
			var Point = Vector3.Transform (Vector3.UnitX, Child.WorldMatrix);

			// Four decimal places absorb the float error left by the quarter-turn rotation.
			Assert.Equal (3.0f, Point.X, 4);
			Assert.Equal (6.0f, Point.Y, 4);
			Assert.Equal (-1.0f, Point.Z, 4);
		}

		[Fact]
		public void ChildBackdropFollowsItsParentOneUnitBehind()
		{
			// As GameJamGame.LoadContent joins them.
			var BackdropA = new Backdrop (null, null, 0.0f);
			var BackdropB = new Backdrop (null, null, 1.0f);
			BackdropB.Transform.ParentTransform = BackdropA.Transform;

			BackdropA.Transform.TranslationVector = new Vector3 (2.0f, 3.0f, 0.0f);

			// Moving only A shifts B's origin to (2,3), while B keeps its z of -1.
			Assert.Equal (new Vector3 (2.0f, 3.0f, -1.0f), Vector3.Transform (Vector3.Zero, BackdropB.Transform.WorldMatrix));
		}
	}
}
