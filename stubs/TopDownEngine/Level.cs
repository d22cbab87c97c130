// Stand-in for More Mountains' TopDown Engine (MoreMountains.TopDownEngine): the level manager and
// the layers the engine names.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager Instance;

        /// <summary>The level's player characters.</summary>
        public List<Character> Players = new List<Character>();

        protected virtual void Awake() => Instance = this;
    }

    public static class LayerManager
    {
        public const int ObstaclesLayer = 8;
        public const int PlayerLayer = 9;
        public const int ProjectileLayer = 10;

        public static LayerMask ObstaclesLayerMask = 1 << ObstaclesLayer;
        public static LayerMask PlayerLayerMask = 1 << PlayerLayer;
        public static LayerMask ProjectileLayerMask = 1 << ProjectileLayer;
    }
}
