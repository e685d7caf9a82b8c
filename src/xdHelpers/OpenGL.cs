/*
 * Two helpers for drawing with fixed-function OpenGL. GetTexture uploads a 32-bit BGRA buffer as a
 * new clamped 2D texture, with linear or nearest filtering, and returns its name; it leaves that
 * texture bound on Texture2D. Set2DRendering sets the viewport and an orthographic projection so
 * drawing uses the control's pixel coordinates, and it leaves the modelview matrix current.
 */
using OpenTK.Graphics.OpenGL;

namespace SharpBoy.xdHelpers
{
    public static class OpenGL
    {
        /// <summary>
        /// Makes a new texture from a 32-bit BGRA pixel buffer.
        /// </summary>
        public static int GetTexture(byte[] Pixels, int Width, int Height, bool Filtered)
        {
            int Texture = GL.GenTexture();
            int Filter = (int)(Filtered ? TextureMinFilter.Linear : TextureMinFilter.Nearest);
            GL.BindTexture(TextureTarget.Texture2D, Texture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, Filter);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, Filter);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, Width, Height, 0,
                PixelFormat.Bgra, PixelType.UnsignedByte, Pixels);
            return Texture;
        }

        /// <summary>
        /// (0,0) is the top left and (Width,Height) the bottom right of the control. With
        /// KeepAspect the picture keeps 160:144, centred between black bars.
        /// </summary>
        public static void Set2DRendering(int Width, int Height, bool KeepAspect)
        {
            int X = 0, Y = 0, W = Width, H = Height;
            if (KeepAspect)
            {
                // Compares the two aspect ratios without division. For example, 800x600 gives
                // 115200 > 96000, so the bars go at the sides: W = 600 * 160 / 144 = 666 and X =
                // (800 - 666) / 2 = 67.
                if (Width * 144 > Height * 160)
                    W = Height * 160 / 144;
                else
                    H = Width * 144 / 160;
                X = (Width - W) / 2;
                Y = (Height - H) / 2;
            }
            GL.Viewport(X, Y, W, H);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // The projection spans the whole control rather than the viewport, so with KeepAspect
            // the same 0..Width and 0..Height coordinates are squeezed into the centred area.
            GL.Ortho(0, Width, Height, 0, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
        }
    }
}
