/*
 * Plays the bundled sounds sound/1.wav to sound/15.wav by id. Volumes are on the game's scale of 0
 * to 10. Ids 2 to 11 are the map tracks, which loop until stopAll.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace lib
{
    public class Music
    {
        private static MyHT<int, SoundEffect> sounds = new MyHT<int, SoundEffect>();
        private static MyVT<SoundEffectInstance> playing = new MyVT<SoundEffectInstance>();

        public static void play(int id, float volume)
        {
            SoundEffect sound = sounds.get(id);
            if (sound == null)
            {
                using (System.IO.Stream wav = Rms.getResourceAsStream("sound/" + id + ".wav"))
                {
                    sounds.put(id, sound = SoundEffect.FromStream(wav));
                }
            }
            SoundEffectInstance instance = sound.CreateInstance();
            instance.Volume = Math.Min(volume / 10f, 1f);
            instance.IsLooped = id >= 2 && id <= 11;
            instance.Play();
            playing.RemoveAll(p => p.State == SoundState.Stopped);
            playing.addElement(instance);
        }

        public static void stopAll()
        {
            for (int i = 0; i < playing.size(); i++)
            {
                playing.elementAt(i).Stop();
            }
            playing.Clear();
        }
    }
}
