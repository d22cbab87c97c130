using System;
using UnityEngine;

namespace WuselTeleporter
{
    /// <summary>
    /// Two teleporters that lead to each other, and the colour both of them take.
    /// </summary>
    [Serializable]
    public class TeleporterPair
    {
        public TeleporterElement firstTeleporter;
        public TeleporterElement secondTeleporter;
        public Color color;
    }
}
