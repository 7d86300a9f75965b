// Stand-in for MonoGame's effect compiler mgfxc, which needs Wine, Windows' .NET and Direct3D's shader
// compiler, none of which can be had here. It compiles no HLSL: it writes the one effect the game loads,
// BackdropEffect, as GLSL in the .xnb effect format that MonoGame 3.8.3 DesktopGL reads.
// Usage: dotnet mgfxc.dll OUTPUT.xnb
using System.IO;
using System.Text;

namespace GameJam.Stubs
{
	static class Mgfxc
	{
		const int MGFX = 0x5846474D;

		/// <summary>
		/// World, View and Projection lie in the one constant buffer, four registers each, a register
		/// holding a column, so a row vector times a matrix is a GLSL vector times mat4 of the registers.
		/// </summary>
		const string VertexShader = @"
uniform vec4 vs_uniforms_vec4[12];
attribute vec4 vs_v0;
attribute vec4 vs_v1;
varying vec4 vTexCoord0;
mat4 Parameter(int register)
{
	return mat4(vs_uniforms_vec4[register], vs_uniforms_vec4[register + 1], vs_uniforms_vec4[register + 2], vs_uniforms_vec4[register + 3]);
}
void main()
{
	gl_Position = vs_v0 * Parameter(0) * Parameter(4) * Parameter(8);
	// Direct3D's depth range, 0 to 1, onto OpenGL's -1 to 1.
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
	vTexCoord0 = vs_v1;
}
";

		/// <summary>
		/// Lists no sampler, so the sampler keeps texture unit 0, where Backdrop.Draw binds its texture.
		/// </summary>
		const string PixelShader = @"
uniform sampler2D ps_s0;
varying vec4 vTexCoord0;
void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord0.xy);
}
";

		static readonly string[] Parameters = { "World", "View", "Projection" };

		static void Main(string[] args)
		{
			var Effect = new MemoryStream();
			using (var Writer = new BinaryWriter(Effect))
			{
				Writer.Write(MGFX);
				Writer.Write((byte)10);
				Writer.Write((byte)0); // OpenGL
				Writer.Write(1); // effect key: this is the only effect
				Writer.Write(1); // constant buffers
				Writer.Write("vs_uniforms_vec4");
				Writer.Write((short)(Parameters.Length * 64));
				Writer.Write(Parameters.Length);
				for (var Index = 0; Index < Parameters.Length; Index++)
				{
					Writer.Write(Index);
					Writer.Write((ushort)(Index * 64));
				}
				Writer.Write(2); // shaders
				WriteShader(Writer, true, VertexShader);
				WriteShader(Writer, false, PixelShader);
				Writer.Write(Parameters.Length);
				foreach (var Name in Parameters)
				{
					Writer.Write((byte)2); // Matrix
					Writer.Write((byte)3); // Single
					Writer.Write(Name);
					Writer.Write("");
					Writer.Write(0);
					Writer.Write((byte)4);
					Writer.Write((byte)4);
					Writer.Write(0);
					Writer.Write(0);
					for (var Value = 0; Value < 16; Value++)
						Writer.Write(0.0f);
				}
				Writer.Write(1); // techniques
				Writer.Write("Backdrop");
				Writer.Write(0);
				Writer.Write(1); // passes
				Writer.Write("Pass0");
				Writer.Write(0);
				Writer.Write(0); // vertex shader
				Writer.Write(1); // pixel shader
				Writer.Write(false); // no blend, depth-stencil or rasterizer state
				Writer.Write(false);
				Writer.Write(false);
				Writer.Write(MGFX);
			}
			var EffectBytes = Effect.ToArray();

			var Xnb = new MemoryStream();
			using (var Writer = new BinaryWriter(Xnb))
			{
				Writer.Write(Encoding.ASCII.GetBytes("XNBd"));
				Writer.Write((byte)5);
				Writer.Write((byte)0);
				Writer.Write(0); // file size, set below
				Writer.Write((byte)1); // type readers
				Writer.Write("Microsoft.Xna.Framework.Content.EffectReader");
				Writer.Write(0);
				Writer.Write((byte)0); // shared resources
				Writer.Write((byte)1); // the EffectReader
				Writer.Write(EffectBytes.Length);
				Writer.Write(EffectBytes);
				Writer.Seek(6, SeekOrigin.Begin);
				Writer.Write((int)Xnb.Length);
			}
			File.WriteAllBytes(args[0], Xnb.ToArray());
		}

		static void WriteShader(BinaryWriter Writer, bool IsVertexShader, string Glsl)
		{
			Writer.Write(IsVertexShader);
			var Source = Encoding.ASCII.GetBytes(Glsl);
			Writer.Write(Source.Length);
			Writer.Write(Source);
			Writer.Write((byte)0); // samplers
			if (IsVertexShader)
			{
				Writer.Write((byte)1); // constant buffer 0
				Writer.Write((byte)0);
				Writer.Write((byte)2); // attributes: name, usage, usage index, location
				Writer.Write("vs_v0");
				Writer.Write((byte)0); // Position
				Writer.Write((byte)0);
				Writer.Write((short)0);
				Writer.Write("vs_v1");
				Writer.Write((byte)2); // TextureCoordinate
				Writer.Write((byte)0);
				Writer.Write((short)1);
			}
			else
			{
				Writer.Write((byte)0);
				Writer.Write((byte)0);
			}
		}
	}
}
