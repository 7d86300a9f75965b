using System;
using Microsoft.Xna.Framework;

namespace GameJam
{
	/// <summary>
	/// Represents a 3d transformation in space
	/// </summary>
	internal class Transform
	{
		/// <summary>
		/// Gets or sets the parent transform.
		/// </summary>
		/// <value>
		/// The parent transform.
		/// </value>
		public Transform ParentTransform {
			get {
				return _parentTransform;
			}
			set {
				_parentTransform = value;
			}
		}
		Transform _parentTransform;



		/// <summary>
		/// Gets or sets the rotation matrix.
		/// </summary>
		/// <value>
		/// The rotation matrix.
		/// </value>
		public Matrix RotationMatrix{
			get {
				return _rotationMatrix;
			}
			private set {
				_rotationMatrix = value;
			}
		}
		Matrix _rotationMatrix;


		/// <summary>
		/// Gets or sets the scale matrix.
		/// </summary>
		/// <value>
		/// The scale matrix.
		/// </value>
		public Matrix ScaleMatrix{
			get {
				return _scaleMatrix;
			}
			private set {
				_scaleMatrix = value;
			}
		}
		Matrix _scaleMatrix;


		/// <summary>
		/// Gets or sets the translation matrix.
		/// </summary>
		/// <value>
		/// The translation matrix.
		/// </value>
		public Matrix TranslationMatrix {
			get {
				return _translationMatrix;
			}
			private set {
				_translationMatrix = value;
			}
		}
		Matrix _translationMatrix;
		
		
		
		/// <summary>
		/// Gets or sets the scale vector.
		/// </summary>
		/// <value>
		/// The scale vector.
		/// </value>
		public Vector3 ScaleVector{
			get {
				Vector3 TranslationVector;
				Quaternion RotationQuaternion;
				Vector3 ScaleVector;
				// Decompose is run on the scale matrix alone, so only its scale part has meaning
				// here.
				ScaleMatrix.Decompose (out TranslationVector, out RotationQuaternion, out ScaleVector);
				return ScaleVector;
			}
			set {
				ScaleMatrix = Matrix.CreateScale (value);
			}
		}
		
		/// <summary>
		/// Gets or sets the rotation quaternion.
		/// </summary>
		/// <value>
		/// The rotation quaternion.
		/// </value>
		public Quaternion RotationQuaternion {
			get {
				Vector3 TranslationVector;
				Quaternion RotationQuaternion;
				Vector3 ScaleVector;
				RotationMatrix.Decompose (out TranslationVector, out RotationQuaternion, out ScaleVector);
				return RotationQuaternion;
			}
			set {
				// The quaternion is normalized, so any nonzero length gives the same rotation; a
				// zero quaternion does not.
				RotationMatrix = Matrix.CreateFromQuaternion (Quaternion.Normalize(value));				
			}
		}
		
		/// <summary>
		/// Gets or sets the translation vector.
		/// </summary>
		/// <value>
		/// The translation vector.
		/// </value>
		public Vector3 TranslationVector{
			get {
				Vector3 TranslationVector;
				Quaternion RotationQuaternion;
				Vector3 ScaleVector;
				TranslationMatrix.Decompose (out TranslationVector, out RotationQuaternion, out ScaleVector);
				return TranslationVector;				
			}
			set {
				TranslationMatrix = Matrix.CreateTranslation (value);
			}
		} 

		
		/// <summary>
		/// Gets the world matrix.
		/// </summary>
		/// <value>
		/// The world matrix.
		/// </value>
		public Matrix WorldMatrix {
			get {
				if (ParentTransform != null) {
					// Row-vector order: scale, then rotate, then translate locally, then apply the
					// parent's world matrix. The lookup recurses up the chain on every read, so a
					// parent cycle would never end.
					return Matrix.Identity * ScaleMatrix * RotationMatrix * TranslationMatrix * ParentTransform.WorldMatrix;
				} else {
					return Matrix.Identity * ScaleMatrix * RotationMatrix * TranslationMatrix;
				}
			}
		}
		
		public Transform(Transform parentTransform = null) {			
			ParentTransform = parentTransform;
			// All three are set here because a default Matrix is all zeros, and WorldMatrix would
			// then collapse every vertex to the origin.
			ScaleVector = Vector3.One;
			RotationQuaternion = Quaternion.Identity;
			TranslationVector = Vector3.Zero;
		}
	}
}
