// Stand-in for the platform action bridge: records and prints each action it receives.
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public static class ActionBridge
    {
        public static readonly List<(int type, string param)> Received = new List<(int, string)>();

        public static void Call(int type, string param)
        {
            Received.Add((type, param));
            Debug.Log("Platform action " + type + " \"" + param + "\"");
        }
    }
}
