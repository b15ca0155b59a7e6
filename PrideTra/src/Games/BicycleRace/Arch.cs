/*
 * Makes any rider whose collider enters this arch's trigger cheer; other colliders are ignored.
 */
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace
{
    public class Arch : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            Rider rider = other.GetComponent<Rider>();
            if(rider != null)
            {
                rider.Cheer();
            }
        }
    }
}
