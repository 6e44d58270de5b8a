/*
 * Plays the bundled sounds sound/1.wav to sound/15.wav by id. Volumes are on the game's scale of 0
 * to 10. Ids 2 to 11 are the map tracks, which loop until stopAll.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace lib
{
    public class Music
    {
        private static Dictionary<int, SoundEffect> sounds = new Dictionary<int, SoundEffect>();
        private static List<SoundEffectInstance> playing = new List<SoundEffectInstance>();

        public static void play(int id, float volume)
        {
            SoundEffect sound = sounds.GetValueOrDefault(id);
            if (sound == null)
            {
                using (System.IO.Stream wav = Rms.getResourceAsStream("sound/" + id + ".wav"))
                {
                    sounds[id] = sound = SoundEffect.FromStream(wav);
                }
            }
            SoundEffectInstance instance = sound.CreateInstance();
            instance.Volume = Math.Min(volume / 10f, 1f);
            instance.IsLooped = id >= 2 && id <= 11;
            instance.Play();
            playing.RemoveAll(p => p.State == SoundState.Stopped);
            playing.Add(instance);
        }

        public static void stopAll()
        {
            for (int i = 0; i < playing.Count; i++)
            {
                playing[i].Stop();
            }
            playing.Clear();
        }
    }
}
