// Host stand-in for XNA's video playback (Microsoft.Xna.Framework.Media.Video and VideoPlayer), which MonoGame
// DesktopGL leaves unimplemented: a video is one blank frame, made by its content reader from the size and
// colour that its .xnb holds, and the player shows that frame while it plays. It is compiled into each game,
// so it takes the place of MonoGame's own types there.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        internal Texture2D Frame;
    }

    public sealed class VideoPlayer
    {
        Video video;

        public MediaState State { get; private set; }

        public float Volume { get; set; } = 1f;

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Stop()
        {
            State = MediaState.Stopped;
        }

        public Texture2D GetTexture()
        {
            return video.Frame;
        }
    }

    /// <summary>
    /// Reads video.xnb: the frame's width and height, then its colour as packed RGBA.
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            int width = input.ReadInt32(), height = input.ReadInt32();
            Color[] pixels = new Color[width * height];
            System.Array.Fill(pixels, new Color(input.ReadUInt32()));

            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            Video video = new Video { Frame = new Texture2D(graphics.GraphicsDevice, width, height) };
            video.Frame.SetData(pixels);
            return video;
        }
    }
}
