/*
 * Acts as a trigger that moves player characters to its paired teleporter's position plus that
 * teleporter's exit offset, then applies a horizontal impact. Each end keeps an ignore list, and a
 * character is added to it on entering. A character listed at both ends is not sent back and is
 * removed from both lists on leaving. Particle start color follows the teleporter color, or is
 * fully transparent when the teleporter is marked invisible.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace WuselTeleporter
{
    public class TeleporterElement : MonoBehaviour
    {
        public float impactStrength = 10f;
        public Color color;
        public MMFeedbacks teleportFeedback;
        
        public TeleporterElement pairedTeleporter;
        public Vector3 exitOffset;

        public List<Transform> ignoreList;

        [Range(-1f, 1f)] public float impactDirectionX;
        [Range(-1f, 1f)] public float impactDirectionZ;

        [SerializeField] private ParticleSystem particleSystem;
        [SerializeField] private bool isInvisible;
        
        ParticleSystem.MainModule _main;

        /// <summary>
        /// Applies the same particle tint in the editor that Start applies at runtime.
        /// </summary>
        void OnValidate()
        {
            _main = particleSystem.main;
            if (isInvisible)
            {
                _main.startColor = new Color(0f, 0f, 0f, 0f);
                return;
            }
            _main.startColor = color;
        }

        void Start()
        {
            // The ignore list is reset in Start, discarding anything set in the inspector.
            ignoreList = new List<Transform>();
            _main = particleSystem.main;
            if (isInvisible)
            {
                _main.startColor = new Color(0f, 0f, 0f, 0f);
                return;
            }
            _main.startColor = color;

        }

        void OnTriggerEnter(Collider other)
        {
            Character character = other.GetComponent<Character>();
            // Only player characters teleport; colliders without a Character component stay too.
            if (character == null || character.CharacterType != Character.CharacterTypes.Player)
            {
                return;
            }
            
            
            if (ignoreList.Contains(other.transform) == false)
            {
                ignoreList.Add(other.transform);
            }
            
            // For example, entering A adds the player to A's list, and B's list lacks it, so the
            // player teleports. Arriving at B adds it to B's list, and with both lists now holding
            // it, it is not sent back.
            if (pairedTeleporter != null && ignoreList.Contains(other.transform) && pairedTeleporter.ignoreList.Contains(other.transform))
            {
                return;
            }

            Teleport(other.gameObject);          
        }

        void OnTriggerExit(Collider other)
        {
            // Leaving clears the entry from both lists, so the pair works again for that
            // character.
            if (pairedTeleporter != null && ignoreList.Contains(other.transform) && pairedTeleporter.ignoreList.Contains(other.transform))
            {
                ignoreList.Remove(other.transform);
                pairedTeleporter.ignoreList.Remove(other.transform);
            }
        }

        void Teleport(GameObject coll)
        {
            // Without a paired teleporter nothing happens, not even the feedback.
            if (pairedTeleporter != null)
            {
                // run feedback
                teleportFeedback?.PlayFeedbacks();
                TeleportCollider(coll);
            }
        }

        void TeleportCollider(GameObject coll)
        {
            
            Vector3 teleportPos = pairedTeleporter.transform.position + pairedTeleporter.exitOffset;
            coll.transform.position = teleportPos;
            // The impact direction has no vertical component. This line expects a
            // TopDownController3D on the teleported object.
            coll.gameObject.GetComponent<TopDownController3D>().Impact(new Vector3(impactDirectionX, 0, impactDirectionZ), impactStrength);
            
        }


       
    }
}
