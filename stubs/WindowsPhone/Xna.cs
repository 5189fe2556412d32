// Plain stand-in for XNA's audio on the phone: reads a PCM wave; the phone having no speaker here,
// Play prints one line that gives the sound's length.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        public static void Update()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        TimeSpan duration;

        public static SoundEffect FromStream(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            string Tag() => Encoding.ASCII.GetString(reader.ReadBytes(4));
            if (Tag() != "RIFF" || reader.ReadInt32() < 0 || Tag() != "WAVE")
                throw new ArgumentException("Not a RIFF/WAVE stream.", nameof(stream));
            int bytesPerSecond = 0;
            while (true)
            {
                string chunk = Tag();
                int size = reader.ReadInt32();
                if (chunk == "data")
                    return new SoundEffect { duration = TimeSpan.FromSeconds((double)size / bytesPerSecond) };
                byte[] body = reader.ReadBytes(size + size % 2);
                if (chunk == "fmt ")
                    bytesPerSecond = BitConverter.ToInt32(body, 8);
            }
        }

        public void Play()
        {
            Console.WriteLine("(speaker) plays a sound of " + duration.TotalSeconds.ToString("0.0") + " s");
        }
    }
}
