/*
 * On Awake, shows one randomly chosen GameObject from the serialized list and deactivates every
 * other one; with an empty list the loop does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public sealed class IntroAnimalController : MonoBehaviour
    {
        #region Fields

        [SerializeField] private List<GameObject> _introAnimals;

        #endregion

        #region Unity API

        private void Awake()
        {
            int nbIntroAnimals = _introAnimals.Count;
            // The integer overload excludes its upper bound, so for three animals the index is 0,
            // 1 or 2.
            int selectedIndex = UnityEngine.Random.Range(0, nbIntroAnimals);

            for (int i = 0; i < nbIntroAnimals; i++)
            {
                _introAnimals[i].SetActive(i == selectedIndex);
            }
        }

        #endregion
    }
}
