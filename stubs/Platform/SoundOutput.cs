// Stand-in for the sound output: every effect plays for 1 second of frame time, or until StopAll.
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class SoundOutput
    {
        public static readonly List<string> Playing = new List<string>();
        static readonly List<float> sLeft = new List<float>();

        static SoundOutput()
        {
            Player.OnFrame += () =>
            {
                for (int i = Playing.Count - 1; i >= 0; i--)
                {
                    sLeft[i] -= Time.deltaTime;
                    if (sLeft[i] <= 0)
                    {
                        Playing.RemoveAt(i);
                        sLeft.RemoveAt(i);
                    }
                }
            };
        }

        public static void Play(string name)
        {
            Playing.Add(name);
            sLeft.Add(1f);
        }

        public static void StopAll()
        {
            Playing.Clear();
            sLeft.Clear();
        }
    }
}
