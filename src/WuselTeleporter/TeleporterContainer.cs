/*
 * On awake, links each listed pair of teleporters to each other and gives both ends the pair's
 * color, so one container sets up every pair in its list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WuselTeleporter
{
    public class TeleporterContainer : MonoBehaviour
    {
        // put all of your teleportersPairs within here
        [SerializeField] private List<TeleporterPair> allTeleporterPairs;

        void Awake()
        {
            PairAllTeleporters();
        }

        public void PairAllTeleporters()
        {
            for (int i = 0; i < allTeleporterPairs.Count; i++)
            {
                TeleporterPair localPair = allTeleporterPairs[i];
                // This runs in Awake, before the teleporters' Start, which reads this color to
                // tint their particles.
                localPair.firstTeleporter.color = localPair.color;
                localPair.secondTeleporter.color = localPair.color;
                
                localPair.firstTeleporter.pairedTeleporter = localPair.secondTeleporter;
                localPair.secondTeleporter.pairedTeleporter = localPair.firstTeleporter;
            }
        }
    }
}
